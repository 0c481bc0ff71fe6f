/*
 * Drives the game through the Play helpers and checks the lobby path: hosting under the typed
 * name, spawning per team, the info board's team windows and tabs, the timed round's end, and
 * scores sent to an in-process ScoreServer and read back. Tests read static fields such as
 * MasterServerGUI.gameOver and USERNAME, which is why Play's assembly attribute turns off parallel
 * test runs. Each test checks the lines the game printed and the GUI controls drawn in the last
 * frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LobbyTests
{
	[Fact]
	public void HostingWithANameStartsTheServerAndLoadsTheFortressKeepingTheLobby()
	{
		var game = Play.Level();
		Assert.True(game.Printed("level: Fortress"));
		Assert.True(Network.isServer);
		// The name comes from the "type bob" step that Play.Level runs in the lobby.
		Assert.Equal("bob", MasterServerGUI.USERNAME);
		// The lobby's MasterServerGUI object survives the load of the fortress level.
		Assert.NotNull(Play.Find<MasterServerGUI>("ConnectionGUI"));
	}

	[Fact]
	public void PickingATeamSpawnsTheNamedWarriorInTeamColourAndALeavingPlayerIsCleanedUp()
	{
		var game = Play.Blue();
		Assert.True(game.PrintedStart("spawn: -bob(Blue Team) at"));
		var label = Play.Warrior("-bob(Blue Team)").UsernameText;
		Assert.Equal("bob", label.text);
		Assert.Equal(new Color(0, 0, 1, 0.7f), label.renderer.material.color);
		Assert.False(Play.Find<GUITexture>("PauseScreen").enabled);

		// Adds a remote player on Red; the two frames let its spawn run before the checks.
		game.Run("join Red OTHER", "frames 2");
		Assert.True(game.PrintedStart("spawn: -OTHER(Red Team) at"));
		// The other player's warrior is not owned by this instance, so its view reports isMine as
		// false.
		Assert.False(Play.Warrior("-OTHER(Red Team)").networkView.isMine);
		game.Run("leave OTHER");
		Assert.True(game.Printed("log: Server Destroying Player"));
		Assert.True(game.Printed("destroy: -OTHER(Red Team)"));
	}

	[Fact]
	public void InfoBoardTeamWindowSpawnsAtItsPointAndItsTabsShowTheirPages()
	{
		var game = Play.Level().Run("click Blue Team 2", "frames 2");
		Assert.Equal(new Vector3(5, 1, 5), GameObject.Find("WarriorBlue(Clone)").transform.position);
		Assert.False(Play.Find<Camera>("MenuCamera").enabled);
		Assert.DoesNotContain(GUI.Controls, c => c.text == "Scoreboard");

		game.Run("hold tab", "frames 1", "click Upgrades", "frames 1");
		Assert.Contains(GUI.Controls, c => c.text == "Looking at Upgrades");
		game.Run("click Controls", "frames 1");
		Assert.Contains(GUI.Controls, c => c.text == "Looking at Controls");
		game.Run("release tab", "frames 1");
		Assert.DoesNotContain(GUI.Controls, c => c.text == "Looking at Controls");
	}

	[Fact]
	public void WhenTheClockRunsOutTheEndingPlaysOnceAndTheBoardShowsTheServersNamesAndScores()
	{
		// The using declaration stops the server when the test ends.
		using var server = new LocalScoreServer();
		// After 360 seconds the sixty-second warning has shown; the 61 seconds that follow run
		// past the end of the round.
		var game = Play.Blue(server.Url).Run("join Red OTHER", "seconds 360");
		Assert.True(game.PrintedStart("text: TimeLeft: Only 60 Seconds Remaining!"));
		game.Run("seconds 61");
		// Single fails if the ending theme is started again on a later frame.
		Assert.Single(game.Lines, "sound: Main Camera EndingTheme");
		Assert.True(game.Printed("text: TimeLeft: Game Over. No Team Took Control Of The Fortress"));
		Assert.True(MasterServerGUI.gameOver);
		// Both players are listed as "name: score" from the server's reply.
		Assert.Contains(GUI.Controls, c => c.text == "bob: 0");
		Assert.Contains(GUI.Controls, c => c.text == "OTHER: 0");
		Assert.False(MasterServerGUI.ServerControls);

		// Disconnecting returns to the lobby and hosting again reloads the fortress, so each level
		// appears twice in the output. The ending flag must be cleared, and the kept lobby object
		// must not be duplicated.
		game.Run("click Disconnect", "frames 2", "click Host Game", "frames 3");
		Assert.Equal(2, game.Lines.Count(l => l == "level: MasterServer"));
		Assert.Equal(2, game.Lines.Count(l => l == "level: Fortress"));
		Assert.False(MasterServerGUI.gameOver);
		Assert.Single(Object.FindObjectsOfType(typeof(MasterServerGUI)));
	}

	[Fact]
	public void ScoresReachTheServerAndComeBackForEveryPlayer()
	{
		// Not a using declaration, because the server is stopped partway through to make a request
		// fail.
		var server = new LocalScoreServer();
		var game = Play.Blue(server.Url).Run("join Red OTHER", "frames 2");
		var bob = Play.Warrior("-bob(Blue Team)");
		bob.StartCoroutine(bob.AddScore(50, 140));
		game.Run("frames 2");
		// Each list holds the reply's names or scores joined by blank lines.
		Assert.Equal("bob\n\nOTHER", MasterServerGUI.usernameList[0]);
		Assert.Equal("120\n\n0", MasterServerGUI.scoreList[0]);
		Assert.Contains(GUI.Controls, c => c.text == "bob\n\nOTHER");
		// A later player's spawn posts this player's name with score 0; the server keeps the best.
		game.Run("join Red LATE", "frames 2");
		Assert.Equal("120\n\n0\n\n0", MasterServerGUI.scoreList[0]);

		// A failed request is logged and leaves the lists as they were.
		server.Dispose();
		bob.StartCoroutine(bob.AddScore(50, 140));
		game.Run("frames 2");
		Assert.True(game.PrintedStart("log: Score server: "));
		Assert.Equal("120\n\n0\n\n0", MasterServerGUI.scoreList[0]);
	}
}
