using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the player as a person would, on an empty data folder (a first launch unless it prepares a save).
/// </summary>
public abstract class PlayerTest
{
	protected static readonly string Data = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
	protected Session s;

	protected PlayerTest()
	{
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Data);
		if (Directory.Exists(Data)) Directory.Delete(Data, true);
		Directory.CreateDirectory(Data);
	}

	protected string SaveFile => Path.Combine(Data, Settings._FileName);

	/// <summary>Starts the player (a new process) on a scene and runs the commands.</summary>
	protected string Start(string scene, params string[] lines)
	{
		s = new Session(scene, 1);
		return s.Run(lines);
	}

	protected string Run(params string[] lines) => s.Run(lines);

	/// <summary>Writes the save a previous run would have left, through the game's own Settings.</summary>
	protected void Prepare(Action<Settings> edit)
	{
		new Session("FingerLine", 1);
		var st = new Settings();
		edit(st);
		st.SaveLocal();
	}

	/// <summary>Reads the save file back through the game's own Settings.</summary>
	protected Settings Saved() => Settings.LoadLocal();

	/// <summary>Menu, splash, then Play: the game scene with the picker open (tutorial off, the given coins).</summary>
	protected string StartGame(long coins = 0, params string[] lines)
	{
		Prepare(st => { st.Tutorial_on = false; st.coins = coins; });
		string o = Start("Main_Menu", "wait 3.5", "press Main_Menu.Play_Game", "wait 0.1");
		return o + Run(lines);
	}
}
