/*
 * Calls maincharactercontrol's rules directly on spawned warriors and checks the results: flooring
 * and death from LoseBlood, team counters held between zero and nine, upgrades that stop at status
 * five, the shot threshold and which instance spawns arrows, and healing a floored warrior.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class WarriorRuleTests
{
	/// <summary>
	/// Reads the width of the most recent "You're Bleeding Out!" control, which is the bleed bar
	/// drawn in the last frame.
	/// </summary>
	static int BleedBar() => (int)GUI.Controls.Last(c => c.text == "You're Bleeding Out!").rect.width;

	[Fact]
	public void LoseBloodFloorsOnAnOrdinaryHitKillsOnTwentyOrAThousandAndCostsMoreWhileFloored()
	{
		var game = Play.Blue().Run("join Red OTHER", "frames 2");
		var bob = Play.Warrior(Bob);
		bob.LoseBlood(60);
		Assert.True(bob.Floored);
		Assert.False(bob.isDead);
		game.Run("frames 1");
		Assert.Equal(294, BleedBar());
		bob.LoseBlood(60);
		game.Run("frames 1");
		// The second hit of 60 lands while bob is already floored and cuts the bar from 294 to
		// about 253; the range allows a pixel either way.
		Assert.InRange(BleedBar(), 252, 254);

		var red = Play.Warrior("-OTHER(Red Team)");
		red.LoseBlood(20);
		Assert.True(red.isDead);
		Assert.False(red.Floored);
		// Clearing the flag lets the 1000 hit be checked on its own.
		red.isDead = false;
		red.LoseBlood(1000);
		Assert.True(red.isDead);
	}

	[Fact]
	public void PlayerCountsStayWithinZeroToNineAndClearSetsBoth()
	{
		Play.Blue();
		var bob = Play.Warrior(Bob);
		// Twelve increments stop at nine, and the twelve "BlueMinus" calls that follow stop at
		// zero.
		for (int i = 0; i < 12; i++) bob.PlayerCount(1, "Blue", new NetworkMessageInfo());
		Assert.Equal(9, maincharactercontrol.blueCount);
		for (int i = 0; i < 12; i++) bob.PlayerCount(1, "BlueMinus", new NetworkMessageInfo());
		Assert.Equal(0, maincharactercontrol.blueCount);
		bob.PlayerCount(3, "Red", new NetworkMessageInfo());
		// "Clear" also zeroes the red count, which was set to 3 on the line above.
		bob.PlayerCount(0, "Clear", new NetworkMessageInfo());
		Assert.Equal(0, maincharactercontrol.redCount);
	}

	[Fact]
	public void SprintStrafeAndReloadUpgradesStopAtStatusFive()
	{
		Play.Blue();
		var bob = Play.Warrior(Bob);
		// With every status already at five, fifty paid upgrade attempts must leave the run,
		// strafe and bar values at 25, 7 and 90.
		MasterServerGUI.runStatus = MasterServerGUI.strafeStatus = MasterServerGUI.barStatus = 5;
		for (int i = 0; i < 50; i++)
		{
			bob.scoreGrade = 501;
			bob.Upgrades();
		}
		Assert.Equal((25, 7, 90f), (bob.runUpgrade, bob.strafeUpgrade, bob.barSpeed));
		Assert.Equal(5, MasterServerGUI.runStatus);
	}

	[Fact]
	public void AShotOfThirtyOrLessFiresNothingAndOnlyTheOwnerSpawnsTheArrow()
	{
		var game = Play.Blue();
		var bob = Play.Warrior(Bob);
		// A power of 30 spawns no arrow, while 31 spawns one.
		bob.StartCoroutine(bob.Shoot(30));
		game.Run("frames 1");
		Assert.Empty(Object.FindObjectsOfType(typeof(ArrowScript)));
		bob.StartCoroutine(bob.Shoot(31));
		game.Run("frames 1");
		Assert.Single(Object.FindObjectsOfType(typeof(ArrowScript)));

		game.Run("join Red OTHER", "frames 2");
		var other = Play.Warrior("-OTHER(Red Team)");
		// The remote warrior enters its shooting mode, but this instance does not own it, so the
		// arrow count stays at one.
		other.StartCoroutine(other.Shoot(100));
		Assert.Equal("Shooting", other.ShootMode);
		Assert.Single(Object.FindObjectsOfType(typeof(ArrowScript)));
	}

	[Fact]
	public void HealIsHeardOnlyAfterTheWaitAndStandsUpOnAFullBar()
	{
		var game = Play.Blue().Run("click Red Team", "seconds 1");
		var red = GameObject.Find("WarriorRed(Clone)").GetComponent<maincharactercontrol>();
		// Floors the Red warrior with a hit of 60; after 0.9 seconds of holding Heal it is still
		// floored with a bar below the 294 that one such hit leaves.
		red.networkView.RPC("LoseBlood", RPCMode.All, 60f);
		game.Run("hold Heal", "seconds 0.9");
		Assert.True(red.Floored);
		Assert.True(BleedBar() < 294);
		game.Run("seconds 2");
		Assert.False(red.Floored);
		Assert.False(red.isDead);
	}
}
