/*
 * Plays longer world scenes: the boar's patrol, chase, death and respawn, ragdoll deaths, cart
 * wheels, the cursor marker, SendMessage targets and networked arrows. After each Run the tests
 * check object state and the printed trace lines. Each test builds its own game with Play.Blue(),
 * or Play.Menu() for the lobby, and later steps rely on what earlier steps left in place.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class WorldTests
{
	[Fact]
	public void TheBoarPatrolsChasesAndKillsAPlayerInViewAndDiesOfThreeHitsToComeBackLater()
	{
		var game = Play.Blue();
		game.Run("seconds 3");
		Assert.True(game.Printed("anim: RhineBoar walk"));
		// After three seconds of patrol the boar is expected to have left its start at (0, 0.75,
		// 40).
		Assert.NotEqual(new Vector3(0, 0.75f, 40), Boar().transform.position);

		var bob = Play.Warrior(Bob);
		// Bob nine units in front of the boar is expected to draw its look and a run, and to be
		// dead one second later.
		game.Run("place RhineBoar 0 0.75 40", "place " + Bob + " 0 1 31", "frames 1");
		Assert.Same(bob.transform, Boar().lookPoint);
		Assert.True(game.Printed("anim: RhineBoar run"));
		game.Run("seconds 1");
		Assert.True(bob.isDead);
		Assert.True(Boar().stopAttacking);

		// Two message hits leave the boar alive; the third kills it, hides its Root renderer and
		// spawns a DeadBoar.
		Boar().SendMessage("Hit", bob.transform, SendMessageOptions.DontRequireReceiver);
		Boar().SendMessage("Hit", bob.transform, SendMessageOptions.DontRequireReceiver);
		game.Run("frames 1");
		Assert.False(Boar().dead);
		Boar().SendMessage("Hit", bob.transform, SendMessageOptions.DontRequireReceiver);
		game.Run("frames 1");
		Assert.True(Boar().dead);
		Assert.False(Boar().transform.FindChild("Root").renderer.enabled);
		Assert.True(game.PrintedStart("spawn: DeadBoar(Clone)"));
		// A new boar is expected 25 seconds later; its y of 0.75 prints as 0.8 because
		// Vector3.ToString rounds to one decimal.
		game.Run("seconds 25");
		Assert.True(game.Printed("spawn: RhineBoar at (0.0, 0.8, 40.0)"));
		Assert.False(Boar().dead);
	}

	[Fact]
	public void AnInstantDeathSpawnsARagdollPosedLikeTheBody()
	{
		// The mouse turns Bob first, so the ragdoll's neck has a nonzero yaw to match.
		var game = Play.Blue().Run("axis Mouse X 1", "frames 3", "axis Mouse X 0");
		var bob = Play.Warrior(Bob);
		// After the instant death the test expects a ragdoll posed like the body and a countdown
		// from 10 to 0, followed by a respawn on a spawn point.
		game.Run("place " + Bob + " 3 1 3", "send " + Bob + " AnInstantDeath 5", "seconds 3");
		var ragdoll = GameObject.Find("WarriorRagdoll(Clone)").transform;
		Assert.Equal(bob.body.position, ragdoll.Find("body").position);
		Assert.Equal(bob.transform.eulerAngles.y, ragdoll.Find("neck").eulerAngles.y, 3);
		Assert.True(game.Printed("text: " + Bob + "/BleedingText: Respawning In: 10"));
		game.Run("seconds 10");
		Assert.True(game.Printed("text: " + Bob + "/BleedingText: Respawning In: 0"));
		Assert.False(bob.isDead);
		Assert.Contains(bob.transform.position, new[] { bob.SpawnPoint, bob.SpawnPoint2, bob.SpawnPoint3 }.Select(p => p.transform.position));
	}

	[Fact]
	public void CartWheelsSitOnTheGroundHangAtFullDropSpinAndMarkASlide()
	{
		var game = Play.Blue();
		game.Run("frames 1");
		var wheel = GameObject.Find("WheelL").transform;
		// The wheel is expected at 0.5 on the ground and to hang at 4.2 when the cart is lifted to
		// y 5.
		Assert.Equal(0.5f, wheel.position.y, 3);
		game.Run("place Cart 15 5 15", "frames 1");
		Assert.Equal(4.2f, wheel.position.y, 3);
		// Moving the cart one unit along z between frames is expected to spin the wheel collider,
		// and moving it along x to leave a slip mark.
		game.Run("place Cart 15 1 15", "frames 1", "place Cart 15 1 16", "frames 1");
		Assert.True(Play.Find<WheelCollider>("WheelColliderL").rpm > 0);
		var turned = wheel.rotation;
		game.Run("frames 2");
		Assert.NotEqual(turned, wheel.rotation);
		game.Run("place Cart 16 1 16", "frames 2");
		Assert.True(game.PrintedStart("spawn: SlipMark(Clone)"));
	}

	[Fact]
	public void TheCursorMarkerStandsOneAboveThePointUnderTheMouse()
	{
		var game = Play.Blue().Run("mouse 600 300", "frames 1");
		// The mouse at (600, 300) is expected to put the marker at (6.3, 3, -10.5), compared as
		// rounded strings; at (512, 600) the marker's y should be 1.
		Assert.Equal(new Vector3(6.3f, 3, -10.5f).ToString(), GameObject.Find("CursorMarker").transform.position.ToString());
		game.Run("mouse 512 600", "frames 1");
		Assert.Equal(1, GameObject.Find("CursorMarker").transform.position.y, 3);
	}

	[Fact]
	public void MessagesReachTheSmallParts()
	{
		// Each send names an object, a method and an argument, and is checked by its effect.
		var game = Play.Blue().Run("send Gate EnableCollider false", "send Banner ChangeParent Castle", "send Main Camera BeginOpening");
		Assert.False(GameObject.Find("Gate").collider.enabled);
		Assert.Same(GameObject.Find("Castle").transform, GameObject.Find("Banner").transform.parent);
		Assert.True(game.Printed("sound: Main Camera OpeningTheme"));
	}

	[Fact]
	public void TheEngineRunsTheSmallParts()
	{
		// Starting from the lobby, after eleven seconds the log is expected to show that control
		// was gained.
		var lobby = Play.Menu().Run("click " + Play.StartButton, "frames 2", "seconds 11");
		Assert.True(lobby.Printed("log: Gained Control"));

		// The arrow shot here is found as BlueWarrior with its NetworkRigidbody disabled; one
		// instantiated through Network.Connect as a remote copy should have it enabled.
		var game = Play.Blue().Run("place Barrel 0 1 5", "hold Fire1", "frames 50", "release Fire1", "frames 5");
		Assert.True(game.Printed("log: BlueWarrior (UnityEngine.GameObject)"));
		var arrow = GameObject.Find("BlueWarrior");
		Assert.False(((Behaviour)arrow.GetComponent("NetworkRigidbody")).enabled);
		var bob = Play.Warrior(Bob);
		Network.Connect(() => Network.Instantiate(bob.theArrow, new Vector3(0, 5, 0), Quaternion.identity, 0));
		var remote = GameObject.Find("BlueArrow(Clone)Remote");
		Assert.True(((Behaviour)remote.GetComponent("NetworkRigidbody")).enabled);

		// Measured from the count before, entering at z -30 is expected to raise the static Blue
		// count by one, and leaving should lower it back.
		int counted = TerritoryControl.blueCount;
		game.Run("place " + Bob + " 0 1 -30", "frames 2");
		Assert.Equal(counted + 1, TerritoryControl.blueCount);
		game.Run("place " + Bob + " 0 1 0", "frames 2");
		Assert.Equal(counted, TerritoryControl.blueCount);
	}
}
