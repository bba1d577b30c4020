// The start: does the engine's part for the game's scripts. Reads one command a line from
// standard input and prints what the screen holds after each (see README.md).
using System;

public static class Program
{
	public static void Main ()
	{
		Host.Start();
		Console.WriteLine(Host.Describe());
		string line;

		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length > 0)
			{
				Console.WriteLine(Host.Run(line));
			}
		}
	}
}
