using UnityEngine;
using Xunit;

public class WorldRuleTests
{
	static RhineBoar Boar() => Play.Find<RhineBoar>("RhineBoar");

	[Fact]
	public void PatrolNeverRepeatsTheLastPickAndItsFourthPickIdles()
	{
		var game = Play.Blue();
		var boar = Boar();
		for (int i = 0; i < 40; i++)
		{
			boar.lastPick = 1;
			boar.lookPoint = null;
			boar.Patrol();
			Assert.NotSame(boar.wayPoint1, boar.lookPoint);
			Assert.Equal(boar.randomPick == 1 || boar.randomPick == 4, boar.lookPoint == null);
		}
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
		boar.OnTriggerEnter(gate.collider);
		Assert.False(boar.attacking);
		foreach (int layer in new[] { 15, 16 })
		{
			gate.layer = layer;
			boar.attacking = false;
			boar.OnTriggerEnter(gate.collider);
			Assert.True(boar.attacking);
			Assert.Same(gate.transform, boar.lookPoint);
		}
	}

	[Fact]
	public void AKnifeThatHitsTheBoarCountsAsAHitByItsThrower()
	{
		var game = Play.Blue();
		var bob = Play.Warrior("-bob(Blue Team)");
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
		Assert.Equal(-10, OrbitCamera.ClampAngle(-370, -20, 80));
		Assert.Equal(10, OrbitCamera.ClampAngle(370, -20, 80));
		Assert.Equal(-20, OrbitCamera.ClampAngle(-800, -20, 80));
		Assert.Equal(80, OrbitCamera.ClampAngle(100, -20, 80));
	}
}
