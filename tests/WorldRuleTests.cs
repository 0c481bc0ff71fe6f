/*
 * Checks single world rules by calling methods and setting fields directly on the boar, the
 * territory counter and the orbit camera, with Play.Blue() building the scene. Fields such as
 * lastPick, lookPoint and the static team counts are set before each call, so every check starts
 * from a known state.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class WorldRuleTests
{
	[Fact]
	public void PatrolNeverRepeatsTheLastPickAndItsFourthPickIdles()
	{
		var game = Play.Blue();
		var boar = Boar();
		for (int i = 0; i < 40; i++)
		{
			// lastPick is forced to 1 and lookPoint cleared in each of 40 rounds, so every Patrol
			// call is checked against the same previous pick.
			boar.lastPick = 1;
			boar.lookPoint = null;
			boar.Patrol();
			Assert.NotEqual(1, boar.lastPick);
			// A pick of 4 is expected to leave no look point, and every other pick to set one.
			Assert.Equal(boar.randomPick == 4, boar.lookPoint == null);
		}
		// Patrol repeats until it picks 4, which should stop the boar and make it play idle on the
		// next frame.
		while (boar.randomPick != 4)
		{
			boar.lastPick = 0;
			boar.Patrol();
		}
		Assert.Equal(0, boar.speed);
		Assert.True(boar.stopLooking);
		game.Run("frames 1");
		Assert.Equal("idle", boar.animation.playing);
	}

	[Fact]
	public void OnlyPlayersOnTheTeamLayersDrawTheBoarsChase()
	{
		Play.Blue();
		var boar = Boar();
		var gate = GameObject.Find("Gate");
		// On its own layer the gate starts no chase; on layer 15 or 16 it does and becomes the
		// look point.
		boar.OnTriggerEnter(gate.collider);
		Assert.False(boar.attacking);
		foreach (int layer in new[] { 15, 16 })
		{
			gate.layer = layer;
			// attacking is cleared before each layer so each result comes from that layer alone.
			boar.attacking = false;
			boar.OnTriggerEnter(gate.collider);
			Assert.True(boar.attacking);
			Assert.Same(gate.transform, boar.lookPoint);
		}
	}

	[Fact]
	public void AHitWhileEatingSendsTheBoarAfterItsAttacker()
	{
		// The boar is put in its Eating state by message before Bob hits it, and within five
		// frames it is expected to have moved below z 39.
		var game = Play.Blue().Run("place RhineBoar 0 0.75 40", "send RhineBoar Eating", "frames 1");
		Boar().Hit(Play.Warrior(Bob).transform);
		game.Run("frames 5");
		Assert.True(Boar().transform.position.z < 39);
	}

	[Fact]
	public void OneBoarsDeathLeavesAnotherAliveAndANewBoarLeavesTheDeadOneDead()
	{
		var game = Play.Blue();
		var first = Boar();
		// Three arrow hits are expected to kill the first boar; a new spawn must not bring it
		// back.
		first.arrowHits = 3;
		game.Run("frames 1", "send RhineBoarSpawnPoint RandomSpawn", "frames 1");
		var second = Object.FindObjectsOfType(typeof(RhineBoar)).Cast<RhineBoar>().Single(b => b != first);
		Assert.True(first.dead);
		Assert.False(second.dead);
	}

	[Fact]
	public void TheOlderCounterTellsOnlyTheTeamWithoutTheMajorityToEliminateMore()
	{
		var game = Play.Blue();
		game.Run("seconds 5");
		var bob = Play.Warrior(Bob);
		var counter = bob.transform.Find("TerritoryCounter").GetComponent<TerritoryControl>();
		var text = bob.BleedingText.guiText;
		text.text = "before";
		// With Blue at 1, GainControl leaves the text alone; with both counts at 0 it posts the
		// eliminate message, and four seconds later the earlier text is back.
		TerritoryControl.blueCount = 1;
		TerritoryControl.redCount = 0;
		counter.insideArea = true;
		counter.GainControl();
		Assert.Equal("before", text.text);
		TerritoryControl.blueCount = 0;
		counter.GainControl();
		Assert.Equal("Eliminate More Reds to Gain Control of the Area", text.text);
		game.Run("seconds 4");
		Assert.Equal("before", text.text);
	}

	[Fact]
	public void AKnifeThatHitsTheBoarCountsAsAHitByItsThrower()
	{
		var game = Play.Blue();
		var bob = Play.Warrior(Bob);
		// A knife spawned at z 37 with Bob as its sender is pushed forward, so the boar placed at
		// z 40 is hit within three frames.
		var knife = (Rigidbody)Network.Instantiate(bob.theKnife, new Vector3(0, 0.75f, 37), Quaternion.identity, 0);
		knife.GetComponent<KnifeScript>().Sender(bob.transform);
		knife.AddForce(Vector3.forward * 2500);
		game.Run("place RhineBoar 0 0.75 40", "frames 3");
		Assert.Equal(1, Boar().arrowHits);
		Assert.Same(bob.transform, Boar().lookPoint);
	}

	[Fact]
	public void ClampAngleFoldsOnlyOneTurnBeforeClamping()
	{
		// Worked cases: -370 folds once to -10 and 370 to 10, both within -20 to 80; -800 folds
		// only to -440 and clamps to -20; 100 needs no fold and clamps to 80.
		Assert.Equal(-10, OrbitCamera.ClampAngle(-370, -20, 80));
		Assert.Equal(10, OrbitCamera.ClampAngle(370, -20, 80));
		Assert.Equal(-20, OrbitCamera.ClampAngle(-800, -20, 80));
		Assert.Equal(80, OrbitCamera.ClampAngle(100, -20, 80));
	}
}
