using System;

/// <summary>Starts the game on the engine stand-in and plays it from typed commands, one a line.</summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Host.Start("playerprefs.txt");
		Console.WriteLine("scene: " + UnityEngine.Application.loadedLevelName + " (type commands; quit ends)");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0) continue;
			string said = Host.Execute(line);
			if (said == null) break;
			Console.WriteLine(said);
			if (UnityEngine.Engine.quitRequested) { Console.WriteLine("the game quit"); break; }
		}
	}
}
