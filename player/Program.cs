using System;

/// <summary>
/// Starts the game: builds the scene and reads one command a line from standard input (see Host).
/// Standard output is the screen; Debug goes to standard error.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		Host host = new Host();
		host.Start();

		string line;
		while (!host.Quit && (line = Console.ReadLine()) != null)
		{
			host.Execute(line);
		}
		Console.Out.Flush();
		return 0;
	}
}
