/*
 * Builds bare bodies in an arena, or loads Level_1, and checks frame by frame the
 * GameManager.ObjectsAreMoving flag. It also checks the scripts that react to hits, triggers and
 * joint breaks by enabling cloth, dropping a hat or playing clips.
 */
using UnityEngine;
using Xunit;

// What holds a level open while it moves, and the scripts that react to hits.
public class RestTests
{
	static Rigidbody Moving<T>(string name, Vector3 velocity) where T : Component
	{
		// Each new object goes 10 units higher per object already in the scene: with 4 objects it
		// is placed at y 90, which keeps the bodies apart.
		GameObject go = Level.Make(name, null, 0, 50 + 10 * Engine.Scene.Length);
		Rigidbody body = Level.Body(go, 1, true, 0.5f);
		body.useGravity = false;
		body.velocity = velocity;
		go.AddComponent<T>();
		return body;
	}

	static bool MovingAfterAFrame()
	{
		// The flag is cleared first so the result shows only what this one frame reported.
		GameManager.Instance.ObjectsAreMoving = false;
		Engine.Step();
		return GameManager.Instance.ObjectsAreMoving;
	}

	[Fact]
	public void MovingBodiesHoldTheLevelOpenUntilStill()
	{
		Host.Arena();
		Rigidbody reporter = Moving<ReportIfMoving>("Reporter", Vector3.right);
		Rigidbody checker = Moving<CheckRigidbodyMovement>("Checker", Vector3.left * 0.5f);
		Assert.True(MovingAfterAFrame());
		reporter.velocity = Vector3.right * 0.7f;
		// A reporter at 0.7 and a checker at 0.5 count as still, while a checker at 1 sets the
		// flag again.
		Assert.False(MovingAfterAFrame());
		checker.velocity = Vector3.left;
		Assert.True(MovingAfterAFrame());
		checker.velocity = Vector3.zero;

		Rigidbody boulder = Moving<SnowBoulder>("Boulder", Vector3.right * 2);
		Play.Seconds(7.5f);
		// The boulder, moving at 2, still holds the level open after 7.5 seconds and is gone a
		// second later, leaving nothing moving.
		Assert.True(MovingAfterAFrame());
		Play.Seconds(1);
		Assert.True(boulder == null);
		Assert.False(MovingAfterAFrame());
	}

	[Fact]
	public void AHitOnTheSnowmanDropsItsHat()
	{
		Host.Level1();
		Rigidbody hat = GameObject.Find("TOP_HAT").rigidbody;
		Play.Throw(Level.Hinge + new Vector3(-10, -8, 0));
		// The hat must switch on gravity within 3 seconds of the throw, then drop over the next 10
		// frames.
		Assert.True(Engine.RunUntil(() => hat.useGravity, 3));
		float top = hat.transform.position.y;
		Engine.Step(10);
		Assert.True(hat.transform.position.y < top);
	}

	[Fact]
	public void ABrokenJointTurnsOnTheClothAndHardHitsSound()
	{
		Host.Arena();
		GameObject hat = Level.Make("HAT"), scarf = Level.Make("SCARF");
		InteractiveCloth hatCloth = hat.AddComponent<InteractiveCloth>(), scarfCloth = scarf.AddComponent<InteractiveCloth>();
		hatCloth.enabled = scarfCloth.enabled = false;
		GameObject post = Level.Make("Post", null, 5, 0);
		Level.Body(post, 1, false, 1);
		post.AddComponent<FixedJoint>().breakForce = 20;
		post.AddComponent<JointBreaking>();
		PlayAudioOnCollision sound = post.AddComponent<PlayAudioOnCollision>();
		sound.impactSound = Level.Clip("thud");

		Rigidbody ball = Moving<CheckRigidbodyMovement>("Ball", Vector3.right * 5);
		ball.transform.position = Vector3.zero;
		// At speed 5 nothing breaks, so the cloths stay off and no thud plays; at 30 from x 2 the
		// 20 breakForce joint gives way, both cloths turn on and thud plays.
		Engine.Step(60);
		Assert.False(hatCloth.enabled);
		Assert.DoesNotContain("thud", Engine.played);

		ball.transform.position = new Vector3(2, 0, 0);
		ball.velocity = Vector3.right * 30;
		Engine.Step(10);
		Assert.True(hatCloth.enabled && scarfCloth.enabled);
		Assert.Contains("thud", Engine.played);
	}

	[Fact]
	public void SwooshTriggerPlaysWhenABallPasses()
	{
		Host.Arena();
		Rigidbody ball = Moving<CheckRigidbodyMovement>("Ball", Vector3.right * 10);
		GameObject swoosh = Level.Make("Swoosh", null, 3, ball.transform.position.y);
		swoosh.AddComponent<SphereCollider>().isTrigger = true;
		AudioSource audio = swoosh.AddComponent<AudioSource>();
		audio.playOnAwake = false;
		audio.clip = Level.Clip("swoosh");
		swoosh.AddComponent<swooshTrigger>();
		Engine.Step(30);
		// The trigger sits on the ball's line, so the clip must play exactly once.
		Assert.Equal(new[] { "swoosh" }, Engine.played);
	}

	[Fact]
	public void PeriodicSoundsPlayUntilTheLevelIsWon()
	{
		Host.Arena();
		GameManager.Instance.NumberOfSnowmen = 1;
		GameObject go = Level.Make("Level Sounds");
		go.AddComponent<AudioSource>();
		PeriodicLevelSounds sounds = go.AddComponent<PeriodicLevelSounds>();
		sounds.wind = new[] { Level.Clip("wind") };
		sounds.grumpy = new[] { Level.Clip("grump") };
		sounds.minWindTime = sounds.minGrumpTime = 0.5f;
		sounds.maxWindTime = sounds.maxGrumpTime = 1;
		Play.Seconds(3);
		Assert.Contains("wind", Engine.played);
		Assert.Contains("grump", Engine.played);
		// With NumberOfSnowmen at 0, no wind or grump plays in the next 3 seconds.
		GameManager.Instance.NumberOfSnowmen = 0;
		Engine.played.Clear();
		Play.Seconds(3);
		Assert.Empty(Engine.played);
	}
}
