// The start: plays Unity's part. Builds each scene in code, reads commands from stdin, ticks frames, prints what happened.
using System;
using System.IO;

public static class Program
{
	public static int Main(string[] args)
	{
		string prefs = Environment.GetEnvironmentVariable("GAME_PREFS") ?? "game.prefs";
		Host.start(args.Length > 0 ? args[0] : "Title", prefs, Console.WriteLine);
		string line;
		while (!UnityEngine.Application.quitRequested && (line = Console.ReadLine()) != null)
			Host.command(line);
		return 0;
	}
}
