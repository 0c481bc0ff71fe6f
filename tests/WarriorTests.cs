/*
 * Drives a warrior match through scripted input commands on a Game from Play, then checks warrior
 * state, printed trace lines and GUI controls. Most tests start from Match(), which adds a Red
 * warrior named OTHER and runs two frames so both warriors exist before any input. Arrow() lets a
 * test inspect the arrow after a shot. Each Run call advances the same game, so later steps in a
 * test depend on the positions and states left by earlier ones.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class WarriorTests
{
	/// <summary>
	/// Name of the Red warrior that Match() adds, used with Play.Warrior and with place commands.
	/// </summary>
	const string Other = "-OTHER(Red Team)";

	static Game Match() => Play.Blue().Run("join Red OTHER", "frames 2");
	/// <summary>
	/// Returns the GameObject of the last ArrowScript that FindObjectsOfType yields, or null when
	/// no arrow exists, because of the ?. before gameObject.
	/// </summary>
	static GameObject Arrow() => Object.FindObjectsOfType(typeof(ArrowScript)).Cast<ArrowScript>().LastOrDefault()?.gameObject;

	[Fact]
	public void HoldingTheKeysMovesTheWarriorWithItsClipsAndFootsteps()
	{
		// Holds Vertical for 25 frames, then expects z to equal 12.5 at precision 0, which
		// compares the values rounded to whole units, along with the Run clip and the looping
		// walking sound.
		var game = Match().Run("axis Vertical 1", "frames 25");
		Assert.Equal(12.5f, GameObject.Find(Bob).transform.position.z, 0);
		Assert.True(game.Printed("anim: " + Bob + " Run"));
		Assert.True(game.Printed("sound: " + Bob + " walking (loop)"));
		// Each input is released before the next is held, so the strafe, crouch and jump clips
		// start one after another; Jump is still held when the height is checked below.
		game.Run("axis Vertical 0", "axis Horizontal 1", "hold Fire1", "frames 2", "release Fire1", "axis Horizontal 0", "hold Crouch", "frames 2", "release Crouch", "frames 1", "hold Jump", "frames 2");
		Assert.True(game.Printed("anim: " + Bob + " StrafeRight"));
		Assert.True(game.Printed("anim: " + Bob + " Crouch"));
		Assert.True(game.Printed("anim: " + Bob + " Jump"));
		// The held keys are expected to leave the Red warrior out of its Run clip.
		Assert.False(Play.Warrior(Other).animation.playing == "Run");
		Assert.True(GameObject.Find(Bob).transform.position.y > 1.5f);
		// Two seconds after Jump is released, the warrior is expected to be back at height 1 and
		// still alive.
		game.Run("release Jump", "seconds 2");
		Assert.Equal(1, GameObject.Find(Bob).transform.position.y, 3);
		Assert.False(Play.Warrior(Bob).isDead);
	}

	[Fact]
	public void TheMouseTurnsBodyAndHeadGrassPullsTheCameraInAndEscapeAndTabPause()
	{
		var game = Match();
		// Distance starts at 30 so that the pull toward 15 shows as a value strictly between the
		// two.
		SmoothFollow.distance = 30;
		// Five frames of mouse movement are expected to yaw the body to 20 and pitch the head to
		// 355, which is 5 below level in Unity's 0 to 360 euler range.
		game.Run("axis Mouse X 1", "axis Mouse Y 1", "frames 5", "axis Mouse X 0", "axis Mouse Y 0");
		var bob = Play.Warrior(Bob);
		Assert.Equal(20, bob.transform.eulerAngles.y, 1);
		Assert.Equal(355, bob.HeadLook.eulerAngles.x, 1);
		// Near the floor the follow camera pulls in towards 15.
		Assert.InRange(SmoothFollow.distance, 15.5f, 29);
		var follow = GameObject.Find("FollowCamera").transform.position;
		Assert.Equal(31, follow.y, 3);
		Assert.InRange(follow.z, -29, -15.5f);
		// At x -30 the warrior is expected to be in tall grass, with the head shifted 2 units
		// sideways.
		game.Run("place " + Bob + " -30 1 0", "frames 2");
		Assert.True(bob.inTallGrass);
		Assert.Equal(2, bob.HeadLook.localPosition.x);

		// Escape is held for one frame and then released, so the pause screen opens once with its
		// Disconnect button.
		game.Run("hold escape", "frames 1", "release escape", "frames 1");
		Assert.Equal("Press Disconnect to Quit. \nOr Click 'Continue' To Resume.", bob.PauseText.guiText.text);
		Assert.True(game.Printed("shown: PauseScreen"));
		Assert.Contains(GUI.Controls, c => c.text == "Disconnect");
		// The same Continue Game button closes the pause screen here and the options screen that
		// Tab opens below.
		game.Run("click Continue Game", "frames 1");
		Assert.False(bob.isPaused);
		Assert.True(game.Printed("hidden: PauseScreen"));

		game.Run("hold tab", "frames 1", "release tab", "frames 1");
		Assert.True(bob.inOptions);
		Assert.Contains(GUI.Controls, c => c.text == "Sensitivity X");
		game.Run("click Continue Game", "frames 1");
		Assert.False(bob.inOptions);

		// The orbit camera turns by yawSpeed per second.
		game.Run("axis Horizontal 1", "frames 1", "axis Horizontal 0");
		Assert.Equal(5, GameObject.Find("OrbitCamera").transform.eulerAngles.y, 1);
	}

	[Fact]
	public void HoldingFire1GrowsThePowerToItsCapAndTheReleaseFiresAnArrowWithIt()
	{
		// After 100 frames of Fire1 the power should be at its cap, and the POWER box is checked
		// by its exact rectangle.
		var game = Match().Run("hold Fire1", "frames 100");
		Assert.Contains(GUI.Controls, c => c.ToString() == "box \"POWER\" (832,594,140,50)");
		game.Run("release Fire1", "frames 1");
		// The fired arrow is expected to carry the capped power of 140.
		Assert.Equal(140, Arrow().GetComponent<ArrowScript>().TheArrowPower);
		Assert.True(game.Printed("sound: " + Bob + " shoot"));
		// The camera zooms in for the shot and back out once the warrior stands idle again.
		var bob = Play.Warrior(Bob);
		game.Run("frames 15");
		// Positions are compared through ToString, which rounds, so tiny float differences do not
		// fail the check.
		Assert.Equal(bob.CamZoomPoint.position.ToString(), bob.ThisCamera.transform.position.ToString());
		game.Run("seconds 2");
		Assert.Equal("idle", bob.ShootMode);
		Assert.Equal(bob.CamStartPoint.position.ToString(), bob.ThisCamera.transform.position.ToString());
	}

	[Fact]
	public void AnArrowInTheBodyFloorsTheEnemyAndScoresTheShooter()
	{
		// A full-power shot and ten frames of flight; the checks below expect the arrow to lodge
		// in the Red warrior's body.
		var game = Match().Run("hold Fire1", "frames 100", "release Fire1", "frames 10");
		var red = Play.Warrior(Other);
		Assert.True(red.Floored);
		Assert.Equal(120, Play.Warrior(Bob).score);
		Assert.True(game.Printed("text: " + Bob + "/ScoreText: Score: 120"));
		// The arrow is expected to become a child of the hit body and to have lost its Rigidbody,
		// so it moves with the body.
		Assert.Same(red.body, Arrow().transform.parent);
		Assert.Null(Arrow().rigidbody);
	}

	[Fact]
	public void ArrowsInTheHeadTheBoarTheCartAndTheGroundDoWhatEachTargetDoes()
	{
		// Three frames of upward mouse raise the aim, and the shot is then expected to kill with a
		// HeadShot message rather than floor.
		var game = Match().Run("axis Mouse Y 1", "frames 3", "axis Mouse Y 0", "hold Fire1", "frames 100", "release Fire1", "frames 10");
		Assert.True(Play.Warrior(Other).isDead);
		Assert.True(game.Printed("text: " + Bob + "/BleedingText: HeadShot!"));

		// The Red warrior is moved aside and the aim is lowered, and the boar is placed in the
		// path only after the draw, so the released arrow meets it.
		game.Run("seconds 2", "place " + Other + " 50 1 50", "place " + Bob + " 0 1 20", "axis Mouse Y -1", "frames 3", "axis Mouse Y 0", "hold Fire1", "frames 100", "place RhineBoar 0 0.75 40", "frames 1", "release Fire1", "frames 10");
		Assert.Equal(1, Play.Find<RhineBoar>("RhineBoar").arrowHits);

		// With the boar moved away and Bob at (15, 1, 5), the shot is expected to lodge in the
		// Cart and become its child.
		game.Run("place RhineBoar 90 0.75 90", "place " + Bob + " 15 1 5", "hold Fire1", "frames 100", "release Fire1", "frames 5");
		Assert.Equal("Cart", Arrow().transform.parent.name);
		// Placed far back with the aim pulled down for 20 frames, Bob's arrow is expected to hit
		// the ground.
		game.Run("place " + Bob + " 0 1 -100", "axis Mouse Y -1", "frames 20", "axis Mouse Y 0", "hold Fire1", "frames 100", "release Fire1", "frames 20");
		var arrows = Object.FindObjectsOfType(typeof(ArrowScript)).Cast<ArrowScript>();
		// Single requires exactly one arrow with no parent, no Rigidbody and a playing smoke
		// burst, which the test treats as the ground hit.
		var grounded = arrows.Single(a => a.transform.parent is null && !a.rigidbody && a.smokeBurst.particleSystem.isPlaying);
		// Stuck in the ground, the arrow is removed once its timer runs out.
		game.Run("seconds 19");
		// A destroyed Unity object converts to false, so these checks mean the arrow still exists
		// after 19 seconds and is gone after 21.
		Assert.True(grounded);
		game.Run("seconds 2");
		Assert.False(grounded);
	}

	[Fact]
	public void StabbingBesideAnEnemyThrowsAKnifeThatKills()
	{
		// The Red warrior is placed 0.8 in front of Bob, so one Stab press is expected to throw a
		// killing knife worth 600.
		var game = Match().Run("place " + Other + " 0 1 0.8", "frames 2", "hold Stab", "frames 1", "release Stab", "frames 3");
		Assert.True(game.Printed("sound: " + Bob + " knifing"));
		Assert.True(Play.Warrior(Other).isDead);
		Assert.Equal(600, Play.Warrior(Bob).score);
	}

	/// <summary>This player's own second warrior, from the info board's window, so that its Heal key is heard.</summary>
	static maincharactercontrol OwnRed(Game game)
	{
		// Clicking Red Team gives this player a Red warrior; two frames let it appear before it is
		// found by its clone name.
		game.Run("click Red Team", "frames 2");
		var red = GameObject.Find("WarriorRed(Clone)").GetComponent<maincharactercontrol>();
		// The RPC takes 60 blood through the network view, so the wound is handled the same way on
		// every peer.
		red.networkView.RPC("LoseBlood", RPCMode.All, 60f);
		return red;
	}

	[Fact]
	public void AFlooredWarriorBleedsHealsWithHeldHealOrDiesAndRespawns()
	{
		var game = Play.Blue();
		var red = OwnRed(game);
		// One and a half seconds after the wound, the warrior is expected to be floored with the
		// heal prompt shown.
		game.Run("seconds 1.5");
		Assert.True(red.Floored);
		Assert.Equal(" You've Been Hit! Hold 'H' to Heal Yourself!", red.BleedingText.guiText.text);
		// Holding Heal for three seconds is expected to be enough to stand up again.
		game.Run("hold Heal", "seconds 3", "release Heal", "frames 2");
		Assert.False(red.Floored);

		// A second wound is left untreated; after 23 seconds a ragdoll has spawned and the respawn
		// countdown is at 5.
		red.networkView.RPC("LoseBlood", RPCMode.All, 60f);
		game.Run("seconds 23");
		Assert.True(game.Printed("spawn: Ragdoll at (5.0, 1.0, 5.0)"));
		Assert.True(game.Printed("text: WarriorRed(Clone)/BleedingText: Respawning In: 5"));
		game.Run("seconds 6");
		Assert.False(red.isDead);
		// After the respawn the warrior is expected to stand on one of its three spawn points.
		Assert.Contains(red.transform.position, new[] { red.SpawnPoint, red.SpawnPoint2, red.SpawnPoint3 }.Select(p => p.transform.position));
	}

	[Fact]
	public void AFallLongerThanTheJumpResistanceKillsOnLandingButNotOnTheCastle()
	{
		// Each fall uses a fresh game: a 20-unit drop is survived, a 150-unit drop at x 60 is
		// survived, and the same height at z -60 kills with the breakBone sound.
		Play.Blue().Run("place " + Bob + " 0 20 0", "seconds 2");
		Assert.False(Play.Warrior(Bob).isDead);
		Play.Blue().Run("place " + Bob + " 60 150 0", "seconds 3");
		Assert.False(Play.Warrior(Bob).isDead);
		var game = Play.Blue().Run("place " + Bob + " 0 150 -60", "seconds 3");
		Assert.True(Play.Warrior(Bob).isDead);
		Assert.True(game.Printed("sound: " + Bob + " breakBone"));
	}

	[Fact]
	public void ScoringPast500GivesAnUpgradeAndItsStat()
	{
		var game = Play.Blue();
		var bob = Play.Warrior(Bob);
		// AddScore is a coroutine, so it is started on the warrior itself; one frame later the
		// score should read 750 and crossing 500 plays the upgraded sound.
		bob.StartCoroutine(bob.AddScore(250, 1000));
		game.Run("frames 1");
		Assert.True(game.Printed("text: " + Bob + "/ScoreText: Score: 750"));
		Assert.True(game.PrintedStart("text: " + Bob + "/UsernameText: Hit! 750"));
		Assert.True(game.Printed("sound: " + Bob + " upgraded"));
		// A roll can miss; scoring again rolls again.
		for (int i = 0; i < 10 && !game.PrintedStart("text: " + Bob + "/UpgradeText: "); i++)
		{
			bob.StartCoroutine(bob.AddScore(250, 1000));
			game.Run("frames 1");
		}
		// Maps each upgrade message to a check of the stat it raises; an unlisted message would
		// make the lookup below throw KeyNotFoundException.
		var raised = new System.Collections.Generic.Dictionary<string, System.Func<bool>>
		{
			["Sprint Speed Upgraded!"] = () => bob.runUpgrade == 27,
			["Attack Strafe Speed Upgraded!"] = () => bob.strafeUpgrade == 8,
			["Reload Speed Upgraded!"] = () => bob.barSpeed == 100,
			["Crawling Speed Upgraded!"] = () => bob.crawlUpgradeSpeed == 3,
			["Health Upgraded!"] = () => bob.healthUpgrade == 330,
			["Bow Power Upgraded!"] = () => bob.maxWidth == 155,
			["Falling Resistance Upgraded!"] = () => bob.jumpResistance > 1.4f,
		};
		// Splitting on ": " yields the prefix, the object path and the message, for example
		// "text", "Bob/UpgradeText" and "Sprint Speed Upgraded!", so index 2 is the upgrade.
		string upgrade = game.Lines.First(l => l.StartsWith("text: " + Bob + "/UpgradeText: ")).Split(": ")[2];
		Assert.True(raised[upgrade]());
	}

	[Fact]
	public void TheOnlyTeamInTheTerritoryTakesTheLandAndItsFlags()
	{
		// At z -30 Bob is inside the territory; after five seconds the indicator has begun to
		// grow, and after ten more Blue is expected to hold control.
		var game = Match().Run("place " + Bob + " 0 1 -30", "seconds 5");
		var indicator = Play.Warrior(Bob).territoryCol;
		Assert.True(indicator.localScale.x > 0);
		game.Run("seconds 10");
		Assert.Equal("Blue Team", maincharactercontrol.controlledBy);
		Assert.True(game.PrintedStart("gui: label \"Blue Team currently has control of the fortress\""));
		Assert.Contains(game.Lines, l => l.EndsWith("/BleedingText: Blue Team has control over the land!"));
		// Flags Flag1 to Flag6 are each expected to use the BlueFlag material.
		for (int i = 1; i <= 6; i++) Assert.Equal("BlueFlag", GameObject.Find("Flag" + i).renderer.material.name);

		// Red alone takes it back, with every flag: this player's own Red warrior, so that its entry counts.
		game.Run("click Red Team", "frames 2", "place " + Bob + " 0 1 -100", "place WarriorRed(Clone) 0 1 -30", "seconds 16");
		Assert.Equal("Red Team", maincharactercontrol.controlledBy);
		for (int i = 1; i <= 6; i++) Assert.Equal("RedFlag", GameObject.Find("Flag" + i).renderer.material.name);
	}
}
