// The console host: the commands that feed the game input and run its frames.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class Game
{
	/// <summary>Every line the game printed, in order.</summary>
	public readonly List<string> Lines = new List<string>();
	readonly Dictionary<string, NetworkPlayer> players = new Dictionary<string, NetworkPlayer>();

	public Game(string scoreServerUrl, System.Action<string> print = null)
	{
		print ??= System.Console.WriteLine;
		Host.Reset();
		Host.Output = line => { Lines.Add(line); print(line); };
		Scenes.Register(scoreServerUrl);
		Host.LoadLevel("Menu");
	}

	static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

	public void Run(string line)
	{
		string[] words = line.Trim().Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		string rest = string.Join(" ", words.Skip(1));
		string AllBut(int last) => string.Join(" ", words.Skip(1).Take(words.Length - 1 - last));
		switch (words[0])
		{
			case "frames": Host.RunFrames(int.Parse(words[1])); break;
			case "seconds": Host.RunFrames((int)System.Math.Round(Number(words[1]) / Host.FrameTime)); break;
			case "hold": Input.Hold(rest, true); break;
			case "release": Input.Hold(rest, false); break;
			case "axis": Input.SetAxis(AllBut(1), Number(words[^1])); break;
			case "mouse": Input.SetMouse(Number(words[1]), Number(words[2])); break;
			case "click":
				int n = 0;
				bool counted = words.Length > 2 && int.TryParse(words[^1], out n);
				GUI.QueueClick(counted ? AllBut(1) : rest, counted ? n : 1);
				break;
			case "type": GUI.QueueText(rest); break;
			case "slide": GUI.QueueSlider(int.Parse(words[1]), Number(words[2])); break;
			case "join": Join(words[1], string.Join(" ", words.Skip(2))); break;
			case "leave":
				if (players.Remove(rest, out var player)) Network.Leave(player);
				Host.EndFrame();
				break;
			case "place": Find(AllBut(3), o => o.transform.position = new Vector3(Number(words[^3]), Number(words[^2]), Number(words[^1]))); break;
			case "turn": Find(AllBut(1), o => o.transform.rotation = Quaternion.Euler(0, Number(words[^1]), 0)); break;
			case "send": Send(words.Skip(1).ToArray()); break;
			case "where": Find(rest, o => Host.Output("where: " + o.name + " " + o.transform.position)); break;
			case "screen": foreach (var c in GUI.Controls) Host.Output("screen: " + c); break;
			default: Host.Output("unknown command: " + line); break;
		}
	}

	void Find(string name, System.Action<GameObject> act)
	{
		var found = GameObject.Find(name);
		if (found) act(found);
		else Host.Output("no object named " + name);
	}

	/// <summary>
	/// SendMessage, as a designer's trigger would: NAME is the longest run of leading words that names an
	/// object, then the message, then its value if any (true/false, a number, or an object's name for its transform).
	/// </summary>
	void Send(string[] words)
	{
		for (int n = words.Length - 1; n > 0; n--)
		{
			var target = GameObject.Find(string.Join(" ", words.Take(n)));
			if (!target) continue;
			string value = string.Join(" ", words.Skip(n + 1));
			if (value == "") target.SendMessage(words[n], SendMessageOptions.RequireReceiver);
			else if (bool.TryParse(value, out bool flag)) target.SendMessage(words[n], flag, SendMessageOptions.RequireReceiver);
			else if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float number)) target.SendMessage(words[n], number, SendMessageOptions.RequireReceiver);
			else Find(value, o => target.SendMessage(words[n], o.transform, SendMessageOptions.RequireReceiver));
			Host.EndFrame();
			return;
		}
		Host.Output("no object named " + string.Join(" ", words.SkipLast(1)));
	}

	/// <summary>
	/// Another player joins: the level's Instantiate spawns that player's warrior, and that player's game
	/// posts its values to the score server, as the lobby does for this one.
	/// </summary>
	void Join(string team, string name)
	{
		var level = (Instantiate)Object.FindObjectOfType(typeof(Instantiate));
		if (!level) { Host.Output("no level to join"); return; }
		players[name] = Network.Connect(() =>
		{
			if (team == "Blue") level.SpawnBluePlayer(name);
			else level.SpawnRedPlayer(name);
		});
		var lobby = (MasterServerGUI)Object.FindObjectOfType(typeof(MasterServerGUI));
		if (lobby) lobby.StartCoroutine(lobby.UpdateServerValues(name, 0, 0, 0, 0, 0, 0, MasterServerGUI.hostedLevelID));
		Host.EndFrame();
	}
}
