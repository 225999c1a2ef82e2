// The start: `dotnet run --project player [--scene NAME] [--seed N]`, then one command a line on standard input.
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		string scene = "Main_Menu";
		int? seed = null;
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--scene") scene = args[++i];
			else if (args[i] == "--seed") seed = int.Parse(args[++i]);
		}
		var s = new Session(scene, seed);
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			if (line.Trim() == "") continue;
			Console.WriteLine("> " + line);
			s.Exec(line);
		}
	}
}
