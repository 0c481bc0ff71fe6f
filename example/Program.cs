// The start: the host's part of the game. Registers the scenes, loads "Menu", then runs the commands read
// on standard input, one a line, printing what the game shows.
public static class Program
{
	public static void Main(string[] args)
	{
		var game = new Game(args.Length > 0 ? args[0] : null);
		string line;
		while ((line = System.Console.ReadLine()) != null)
			game.Run(line);
	}
}
