// The start: launches the game at "main", as the phone does, then reads commands from standard
// input until it ends (see Host).
using System;

public static class Program
{
	public static void Main ()
	{
		Host.Launch ();
		string line;
		while ((line = Console.ReadLine ()) != null) {
			if (line.Trim () == string.Empty || line.TrimStart ().StartsWith ("#"))
				continue;
			if (Console.IsInputRedirected)
				Console.WriteLine ("> " + line);
			Console.Write (Host.Do (line));
		}
	}
}
