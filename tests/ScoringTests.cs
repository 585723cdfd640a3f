/*
 * Fires footballs from the level's first projectile prefab and checks GameManager.Score, the score
 * text and the Points popups after each hit. Each test reloads Level_1, and scores add up within a
 * test.
 */
using UnityEngine;
using Xunit;

// The scoring rules: what each hit is worth, in Level_1 with footballs sent straight at their targets.
public class ScoringTests
{
	static Transform Shoot(Vector3 from, Vector3 velocity)
	{
		Transform ball = (Transform)Object.Instantiate(GameManager.Instance.InputManager.projectiles[0], from, Quaternion.identity);
		// Gravity is off so the given velocity alone decides where the ball goes.
		ball.rigidbody.useGravity = false;
		ball.rigidbody.velocity = velocity;
		return ball;
	}

	static int Score { get { return GameManager.Instance.Score; } }
	static Vector3 At(string name) { return GameObject.Find(name).transform.position; }

	[Fact]
	public void APieceBreaksAtItsForceLimitOrUnderAHeadElseABallScoresFive()
	{
		Host.Level1();
		Vector3 block = At("Ice Block");
		Shoot(block + Vector3.left * 3, Vector3.right * 1.5f);
		Play.Seconds(1.5f);
		// A slow ball at 1.5 scores 5 and leaves the block standing; a drop at 10 breaks it for
		// 100 more, 105, and its AudioOneShot clears within 1.5 seconds.
		Assert.Equal(5, Score);
		Assert.NotNull(GameObject.Find("Ice Block"));

		Shoot(block + Vector3.up * 4, Vector3.down * 10);
		Engine.Step(20);
		Assert.Equal(105, Score);
		Assert.Null(GameObject.Find("Ice Block"));
		Assert.NotNull(GameObject.Find("AudioOneShot(Clone)"));
		Play.Seconds(1.5f);
		Assert.Null(GameObject.Find("AudioOneShot(Clone)"));

		GameObject piece = Level.Make("Piece", null, 30, 1);
		Level.Body(piece, 2, false, 2);
		piece.AddComponent<PieceBreakApart>();
		GameObject head = Level.Make("SNOWMAN_HEAD", null, 27, 1);
		Level.Body(head, 1, true, 0.9f).velocity = Vector3.right;
		head.rigidbody.useGravity = false;
		// The piece breaks under a head moving at only 1, adding another 100 for 205.
		Play.Seconds(2);
		Assert.True(piece == null);
		Assert.Equal(205, Score);
	}

	[Fact]
	public void ABallThroughATriggerScoresOncePerBall()
	{
		Host.Level1();
		GameObject hoop = Level.Make("Hoop", null, 40, 20);
		hoop.AddComponent<BoxCollider>().isTrigger = true;
		BallTriggerEvent trigger = hoop.AddComponent<BallTriggerEvent>();
		trigger.tagOfTriggerObject = "ball_football";
		Transform ball = Shoot(new Vector3(37, 20, 0), Vector3.right * 10);
		Play.Seconds(0.6f);
		ball.rigidbody.velocity = Vector3.left * 10;
		Play.Seconds(0.6f);
		// The ball crosses the hoop twice, right then back left, but scores 7500 once; with
		// sameBallScoreMultiple set it scores again for 15000, and a second ball adds 7500 for
		// 22500.
		Assert.Equal(7500, Score);
		Assert.Equal("SCORE: 7500", Play.Ui.screenScoreText.text);
		Assert.NotNull(GameObject.Find("Points 7500(Clone)"));

		trigger.sameBallScoreMultiple = true;
		ball.rigidbody.velocity = Vector3.right * 10;
		Play.Seconds(0.6f);
		Assert.Equal(15000, Score);
		Shoot(new Vector3(40, 23, 0), Vector3.down * 10);
		Play.Seconds(0.6f);
		Assert.Equal(22500, Score);
	}

	[Fact]
	public void PointsPopupGrowsWaitsShrinksAndGoes()
	{
		Host.Level1();
		GameManager.Instance.AddToScore(500, Vector3.zero);
		GameObject popup = GameObject.Find("Points 500(Clone)");
		// The 500 popup appears at z -5 and scale 0.01, reaches full size and rises above y 2
		// within 0.6 seconds, keeps its size 1.2 seconds later and is gone after 3 seconds in all.
		Assert.Equal(new Vector3(0, 0, -5), popup.transform.position);
		Assert.Equal(0.01f, popup.transform.localScale.x, 3);
		Play.Seconds(0.6f);
		Assert.Equal(1, popup.transform.localScale.x, 1);
		Assert.True(popup.transform.position.y > 2);
		Play.Seconds(1.2f);
		Assert.Equal(1, popup.transform.localScale.x, 1);
		Play.Seconds(1.2f);
		Assert.True(popup == null);
	}

	[Fact]
	public void HatHeadAndBodyHitsScoreAndChangeTheFace()
	{
		Host.Level1();
		SnowmanFaceManager faces = GameObject.Find("Snowman").GetComponent<SnowmanFaceManager>();
		Shoot(At("TOP_HAT") + Vector3.left * 2, Vector3.right * 3);
		Play.Seconds(1);
		Assert.Equal(100, Score);

		Shoot(At("SNOWMAN_BASE") + Vector3.left * 3, Vector3.right * 3);
		Play.Seconds(1);
		Assert.Equal(125, Score);
		Assert.Equal(SnowmanFaceManager.SnowmanStates.SnowmanHit, faces.FaceState);
		Assert.Contains("snowman hit", Engine.played);
		Play.Seconds(2.5f);
		// Hat 100; body 25 for 125, with the hit face turning back to angry after 2.5 seconds;
		// head 500 for 625, without ending the game.
		Assert.Equal(SnowmanFaceManager.SnowmanStates.DefaultAngry, faces.FaceState);

		Shoot(At("SNOWMAN_HEAD") + Vector3.left * 3, Vector3.right * 3);
		Play.Seconds(1);
		Assert.Equal(625, Score);
		Assert.False(GameManager.Instance.GameEnded);
	}

	[Fact]
	public void AHeadToppledOrOnTheTerrainIsBeheaded()
	{
		Host.Level1();
		Head head = GameObject.Find("SNOWMAN_HEAD").GetComponent<Head>();
		head.transform.rotation = Quaternion.Euler(0, 0, 90);
		Engine.Step();
		Assert.True(head.isDestroyed);
		Assert.Equal(5000, Score);
		// A head turned 90 degrees counts as beheaded: 5000 points and a won game.
		Assert.True(GameManager.Instance.GameEnded && GameManager.Instance.HaveWon);

		Host.Level1();
		head = GameObject.Find("SNOWMAN_HEAD").GetComponent<Head>();
		Object.DestroyImmediate(head.GetComponent<FixedJoint>());
		// Both the FixedJoint and the joints array are cleared, so the head falls free onto the
		// terrain, which is logged as terrain death.
		head.joints = new FixedJoint[0];
		head.transform.position = Level.Hinge + new Vector3(10, -7, 0);
		head.rigidbody.velocity = Vector3.down * 5;
		Engine.Step(30);
		Assert.True(head.isDestroyed);
		Assert.Contains("terrain death", Engine.log);
	}
}
