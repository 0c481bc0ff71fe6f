/*
 * Checks the title menu: its title label, the cursor drawn at the mouse position, and the start
 * button loading the lobby level.
 */
using Xunit;

public class MenuTests
{
	[Fact]
	public void TitleMenuShowsItsButtonLoadsTheLobbyAndDrawsTheCursorAtTheMouse()
	{
		var game = Play.Menu().Run("frames 2", "mouse 100 100", "frames 1");
		Assert.True(game.Printed("gui: label \"TheHuntDEMO\" (804,738,220,30)"));
		Assert.True(game.Printed("gui: label \"cursor\" (100,668,32,32)"));
		game.Run("click " + Play.StartButton, "frames 2");
		Assert.True(game.Printed("level: MasterServer"));
	}
}
