/*
 * Throws each projectile kind from Level_1's catapult and checks what its in-flight click, its
 * bounces or its collisions do to the scene. Ball builds a fresh projectile with its own poof
 * prefab and sound. Throw registers that projectile as a prefab, loads it into the input manager
 * and flings a clone, and ClickInFlight then sets off its ability. Tests count named clones, read
 * velocities and poll with Engine.RunUntil, and every test starts from Host.Level1.
 */
using UnityEngine;
using Xunit;

// Each ball thrown from Level_1's catapult, its ability set off by a click in flight.
public class BallTests
{
	/// <summary>
	/// The pull point sits 10 units left of the hinge and 8 below it; the football test uses the
	/// shorter (-5, -4) pull instead.
	/// </summary>
	static readonly Vector3 Pull = Level.Hinge + new Vector3(-10, -8, 0);

	/// <summary>
	/// Launch force is fixed at 75 so each ball kind flies the same arc for a given pull. The poof
	/// prefab is named after the ball, so its clones can be counted as "&lt;name&gt; Poof(Clone)".
	/// </summary>
	static T Ball<T>(string name) where T : Projectile
	{
		GameObject go = Level.Make(name);
		go.tag = "ball_" + name;
		Level.Body(go, 1, true, 0.5f);
		T ball = go.AddComponent<T>();
		ball.launchForceMagnitude = 75;
		ball.destroyPrefab = Engine.Prefab(Level.Make(name + " Poof")).transform;
		ball.destroySound = Level.Clip(name + " poof");
		return ball;
	}

	static GameObject Guide(Projectile ball) { return Level.Make("Active Guide", ball.transform); }
	static Transform Effect(string name) { return Engine.Prefab(Level.Make(name)).transform; }

	// Throws the ball from the catapult and returns the flying clone.
	static Transform Throw(Projectile ball, float flight)
	{
		// Registering the ball as a prefab first means the catapult throws a clone and the
		// original stays put; the transform returned is that clone.
		Engine.Prefab(ball.gameObject);
		InputManager input = GameManager.Instance.InputManager;
		// Both slots hold the test's ball, so whichever slot the throw uses, this kind is
		// launched.
		input.projectiles = new[] { ball.transform, ball.transform };
		Play.Throw(Pull);
		// Target is read right after the throw, before any flight time passes, so it is the
		// freshly thrown ball.
		Transform thrown = input.Target;
		Play.Seconds(flight);
		return thrown;
	}

	/// <summary>
	/// A click at screen point (10, 10) while the ball is airborne is what sets off its ability.
	/// </summary>
	static void ClickInFlight() { Play.Click(10, 10); }

	[Fact]
	public void BaseballSplitsInThree()
	{
		InputManager input = Host.Level1();
		Baseball ball = Ball<Baseball>("Baseball");
		ball.ActiveGuide = Guide(ball);
		ball.specialAbilityPrefab = Effect("Split Effect");
		BaseballChild child = Ball<BaseballChild>("Baseball Child");
		ball.childBallPrefab = Engine.Prefab(child.gameObject).transform;
		Transform thrown = Throw(ball, 0.5f);
		ClickInFlight();
		// After the click the thrown baseball is destroyed and three children take its place. The
		// input's target and the particle trail move to one of them, and one split effect and one
		// poof are left behind.
		Assert.True(thrown == null);
		Assert.Equal(3, Host.Count("Baseball Child(Clone)"));
		Assert.Equal("Baseball Child(Clone)", input.Target.name);
		Assert.Same(input.Target, input.ParticleTrail.projectile);
		Assert.Equal(1, Host.Count("Split Effect(Clone)"));
		Assert.Equal(1, Host.Count("Baseball Poof(Clone)"));
	}

	[Fact]
	public void HockeyPuckSlicesRight()
	{
		Host.Level1();
		HockeyPuck puck = Ball<HockeyPuck>("Puck");
		puck.ActiveGuide = Guide(puck);
		puck.specialAbilityPrefab = Effect("Slice Effect");
		Transform thrown = Throw(puck, 0.5f);
		ClickInFlight();
		// After the slice the test expects the horizontal speed to equal sliceStrength, rounded to
		// whole units, and the vertical speed to lie in (-1, 0], so the puck travels almost flat.
		Vector3 v = thrown.rigidbody.velocity;
		Assert.Equal(puck.sliceStrength, v.x, 0);
		Assert.True(v.y <= 0 && v.y > -1);
		Assert.False(thrown.Find("Active Guide").gameObject.activeSelf);
		Assert.Equal(1, Host.Count("Slice Effect(Clone)"));
		// The particle dot appears only after one more step.
		Engine.Step();
		Assert.Equal(1, Host.Count("Particle Dot(Clone)"));
	}

	[Fact]
	public void SoccerballExplodesPushingBodiesAndBreakingPieces()
	{
		Host.Level1();
		Soccerball ball = Ball<Soccerball>("Soccerball");
		ball.ActiveGuide = Guide(ball);
		ball.explosionRadius = 15;
		ball.onClickPrefab = Effect("Soccer Blast");
		// 1.8 s of flight brings the ball far enough along that the 15-unit blast reaches the ice
		// block and the middle snowman body.
		Transform thrown = Throw(ball, 1.8f);
		Rigidbody mid = GameObject.Find("SNOWMAN_MID").rigidbody;
		ClickInFlight();
		Assert.True(thrown == null);
		Assert.True(GameObject.Find("Ice Block") == null);
		Assert.True(mid.velocity.x > 0);
		// Breaking the ice block in this setup is worth 100 points.
		Assert.Equal(100, GameManager.Instance.Score);
		Assert.Contains("ice break", Engine.played);
		Assert.Equal(1, Host.Count("Soccer Blast(Clone)"));
	}

	[Fact]
	public void VolleyballSpikesThenExplodesOnItsFirstHit()
	{
		Host.Level1();
		VolleyBall ball = Ball<VolleyBall>("Volleyball");
		Transform thrown = Throw(ball, 0.5f);
		ClickInFlight();
		Vector3 v = thrown.rigidbody.velocity;
		// The spike turns the ball into a steep dive, with both velocity components larger than
		// 25, one to the right and one downward.
		Assert.True(v.x > 25 && v.y < -25);
		// RunUntil polls for up to 3 s of game time and returns false if the ball still exists,
		// which fails the assert.
		Assert.True(Engine.RunUntil(() => thrown == null, 3));
		Assert.Equal(1, Host.Count("Volleyball Poof(Clone)"));
	}

	[Fact]
	public void VolleyballBounceSpikesWithItsEffect()
	{
		Host.Level1();
		VolleyBallBounce ball = Ball<VolleyBallBounce>("Bouncer");
		ball.ActiveGuide = Guide(ball);
		ball.specialAbilityPrefab = Effect("Spike Effect");
		Transform thrown = Throw(ball, 0.5f);
		ClickInFlight();
		Assert.True(thrown.rigidbody.velocity.y < -25);
		Assert.Equal(1, Host.Count("Spike Effect(Clone)"));
		Assert.Equal(1, Host.Count("Particle Dot(Clone)"));
	}

	[Fact]
	public void TennisBallSpikesAndAKillBallEndsIt()
	{
		Host.Level1();
		TennisBall ball = Ball<TennisBall>("Tennis Ball");
		ball.activeGuide = Guide(ball);
		Transform thrown = Throw(ball, 0.5f);
		ClickInFlight();
		Assert.True(thrown.rigidbody.velocity.x > 25);
		Assert.False(thrown.Find("Active Guide").gameObject.activeSelf);
		// The kill zone is a 2-unit trigger cube placed 3 units ahead of the ball and 3 below it,
		// on the path of its fast forward dive.
		GameObject kill = Level.Make("Kill Zone", null, thrown.position.x + 3, thrown.position.y - 3);
		Level.Add<BoxCollider>(kill).size = new Vector3(2, 2, 2);
		kill.GetComponent<BoxCollider>().isTrigger = true;
		Level.Add<KillBall>(kill);
		Assert.True(Engine.RunUntil(() => thrown == null, 1));
		Assert.Equal(1, Host.Count("Tennis Ball Poof(Clone)"));
	}

	[Fact]
	public void BasketballLifetimeCountsAfterItsFirstBounce()
	{
		Host.Level1();
		Basketball ball = Ball<Basketball>("Basketball");
		ball.maxLifetime = 1;
		// With maxLifetime 1, the ball is still alive after 1.5 s of flight, because its lifetime
		// only starts counting at the first bounce; within 4 s more it lands and expires.
		Transform thrown = Throw(ball, 1.5f);
		Assert.False(thrown == null);
		Assert.True(Engine.RunUntil(() => thrown == null, 4));
		Assert.Contains("Basketball poof", Engine.played);
	}

	[Fact]
	public void SnowSlowsABallAndAWallRemovesIt()
	{
		Host.Level1();
		Basketball ball = Ball<Basketball>("Basketball");
		Transform thrown = Throw(ball, 0.2f);
		// The snow trigger sits 1.5 units ahead of the climbing ball and 1.2 above it. After 6
		// steps the snow is used up and the horizontal speed is 40% of what it was, so 20 becomes
		// 8.
		GameObject snow = Level.Make("Snow", null, thrown.position.x + 1.5f, thrown.position.y + 1.2f);
		snow.tag = "snow";
		Level.Add<SphereCollider>(snow).isTrigger = true;
		float speed = thrown.rigidbody.velocity.x;
		Engine.Step(6);
		Assert.True(snow == null);
		Assert.Equal(speed * 0.4f, thrown.rigidbody.velocity.x, 1);
		GameObject wall = Level.Make("Wall", null, thrown.position.x + 1, thrown.position.y);
		wall.tag = "wall";
		Level.Add<BoxCollider>(wall).isTrigger = true;
		// A wall trigger 1 unit ahead removes the ball within a second.
		Assert.True(Engine.RunUntil(() => thrown == null, 1));
	}

	[Fact]
	public void FootballFacesItsFlightAndStopsSpinningOnItsFirstBounce()
	{
		InputManager input = Host.Level1();
		// This test throws the level's own first projectile rather than a built ball. Allowing two
		// bounces means the first bounce only stops the spin.
		input.projectiles[0].GetComponent<Projectile>().bouncesBeforeDestroying = 2;
		Play.Throw(Level.Hinge + new Vector3(-5, -4, 0));
		Transform thrown = input.Target;
		Engine.Step(10);
		// A dot product above 0.99 means the ball's up axis points within about 8 degrees of the
		// direction opposite its velocity.
		Assert.True(Vector3.Dot(thrown.up, -thrown.rigidbody.velocity.normalized) > 0.99f);
		Animation spin = thrown.GetComponentInChildren<Animation>();
		Assert.NotEqual(0f, spin["FOOTBALL_SPIN"].speed);
		Assert.True(Engine.RunUntil(() => spin["FOOTBALL_SPIN"].speed == 0, 3));
		// Sending the ball straight up at 10 units/s makes it fall back down for the second
		// bounce.
		thrown.rigidbody.velocity = Vector3.up * 10;
		Assert.True(Engine.RunUntil(() => thrown == null, 3), "its second bounce ends it");
		Assert.Contains("ball poof", Engine.played);
	}

	[Fact]
	public void BaseballChildEndsAfterItsLifetime()
	{
		Host.Level1();
		BaseballChild child = Ball<BaseballChild>("Child");
		// Unlike the basketball's, the child's 0.5 s lifetime counts from launch. It is alive at
		// 0.3 s and gone by 0.7 s, leaving its poof behind.
		child.maxLifetime = 0.5f;
		Transform thrown = Throw(child, 0.3f);
		Assert.False(thrown == null);
		Play.Seconds(0.4f);
		Assert.True(thrown == null);
		Assert.True(Host.Count("Child Poof(Clone)") > 0);
	}
}
