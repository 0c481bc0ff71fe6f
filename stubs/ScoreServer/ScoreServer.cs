// Replacement for the game's score web server, which can't be had: a leaderboard that keeps, per level in
// memory, each player's best score and the other values as last posted, and answers every post with that
// level's players, one "name<TAB>score" a line.
// Start: dotnet run --project stubs/ScoreServer -- http://127.0.0.1:PORT/
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;

public class ScoreServer
{
	readonly HttpListener listener = new HttpListener();
	// level -> player name -> that player's last posted fields, with the best score
	readonly Dictionary<string, Dictionary<string, Dictionary<string, string>>> levels = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();

	public ScoreServer(string url)
	{
		listener.Prefixes.Add(url.EndsWith("/") ? url : url + "/");
	}

	public static void Main(string[] args)
	{
		var server = new ScoreServer(args.Length > 0 ? args[0] : "http://127.0.0.1:8080/");
		server.Start();
		Console.WriteLine("Score server listening on " + string.Join(" ", server.listener.Prefixes));
		Task.Delay(-1).Wait();
	}

	public void Start()
	{
		listener.Start();
		Task.Run(Serve);
	}

	public void Stop() => listener.Close();

	static int Score(Dictionary<string, string> values) => int.TryParse(values.GetValueOrDefault("score"), out int score) ? score : 0;

	async Task Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try { context = await listener.GetContextAsync(); }
			catch (Exception) { return; }
			string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
			var fields = body.Split('&', StringSplitOptions.RemoveEmptyEntries)
				.Select(pair => pair.Split('=', 2))
				.ToDictionary(kv => WebUtility.UrlDecode(kv[0]), kv => kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "");
			string reply;
			lock (levels)
			{
				string level = fields.GetValueOrDefault("level", "");
				if (!levels.TryGetValue(level, out var players)) levels[level] = players = new Dictionary<string, Dictionary<string, string>>();
				if (fields.TryGetValue("username", out var name) && name != "")
				{
					if (players.TryGetValue(name, out var last) && Score(last) > Score(fields)) fields["score"] = last["score"];
					players[name] = fields;
				}
				reply = string.Concat(players.Select(p => p.Key + "\t" + p.Value.GetValueOrDefault("score", "0") + "\n"));
			}
			byte[] bytes = Encoding.UTF8.GetBytes(reply);
			context.Response.ContentType = "text/plain";
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}
	}
}
