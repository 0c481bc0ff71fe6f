// Starts the game as the console does and walks it to a point that a test begins from.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	public const string StartButton = "Welcome To The Hunt, Click Here To Start";

	public static Game Menu(string scoreServerUrl = null) => new Game(scoreServerUrl, _ => { });

	public static Game Run(this Game game, params string[] commands)
	{
		foreach (var command in commands) game.Run(command);
		return game;
	}

	/// <summary>From the menu through the lobby: a name typed and a game hosted; the fortress is loaded.</summary>
	public static Game Level(string scoreServerUrl = null) =>
		Menu(scoreServerUrl).Run("frames 1", "click " + StartButton, "frames 2", "type bob", "frames 1", "click Host Game", "frames 2");

	/// <summary>The name of the warrior that Blue spawns for this player.</summary>
	public const string Bob = "-bob(Blue Team)";

	/// <summary>In the fortress with this player's Blue warrior spawned and started.</summary>
	public static Game Blue(string scoreServerUrl = null) => Level(scoreServerUrl).Run("click Blue Team", "frames 3");

	public static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
	public static maincharactercontrol Warrior(string name) => Find<maincharactercontrol>(name);
	public static RhineBoar Boar() => Find<RhineBoar>("RhineBoar");

	public static bool Printed(this Game game, string line) => game.Lines.Contains(line);
	public static bool PrintedStart(this Game game, string start) => game.Lines.Any(l => l.StartsWith(start));
}

/// <summary>The score server, started in-process on a free loopback port for a test.</summary>
public sealed class LocalScoreServer : System.IDisposable
{
	readonly ScoreServer server;
	public readonly string Url;

	public LocalScoreServer()
	{
		var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		probe.Start();
		int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Url = "http://127.0.0.1:" + port + "/";
		server = new ScoreServer(Url);
		server.Start();
	}

	public void Dispose() => server.Stop();
}
