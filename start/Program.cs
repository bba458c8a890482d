using System;
using System.IO;

/// <summary>
/// The program's start: plays the engine's part. It builds the scenes and prefabs in code, starts
/// at scene 0 and takes typed commands from standard input, or from the file named as its
/// argument; `help` lists them.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		var game = new Game();
		game.Boot();
		Console.WriteLine("Hero Bouncer started. Type help for the commands.");
		string line;
		while (!game.Quit && (line = input.ReadLine()) != null)
		{
			if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
			if (args.Length > 0) Console.WriteLine("> " + line);
			string output = game.Execute(line);
			if (output.Length > 0) Console.WriteLine(output);
		}
		game.Execute("quit");
		return 0;
	}
}
