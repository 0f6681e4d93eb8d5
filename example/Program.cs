using System;

/// <summary>
/// Starts the game at "_Intro" (or the scene named on the command line) and reads commands, one a line,
/// from standard input until "quit", the game's Quit or the end of the input.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Host.Start(args.Length > 0 ? args[0] : "_Intro");
		string line;
		while (!UnityEngine.Engine.quit && (line = Console.ReadLine()) != null)
			Host.Run(line);
	}
}
