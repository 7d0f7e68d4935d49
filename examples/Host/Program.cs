// The start: reads typed commands from standard input and runs them against the game (see `help`).
using System;

namespace Host
{
	public static class Program
	{
		public static void Main()
		{
			var session = new Session();
			Console.WriteLine("Started in scene 0. Type 'help' for the commands.");
			Console.Write(session.Do("show"));
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				if (line.Trim() == "quit") break;
				Console.Write(session.Do(line));
			}
		}
	}
}
