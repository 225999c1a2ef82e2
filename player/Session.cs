// The player's session: starts like the process (statics reset, seeded Random, start scene), runs frames and the input commands.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Most of the state a session drives lives in Engine statics and game singletons, so only one
/// session is meaningful at a time. The constructor clears that state so each new session starts
/// like a fresh process.
/// </summary>
public class Session
{
	/// <summary>
	/// The assemblies Press searches for type names, with the game assembly first.
	/// </summary>
	static readonly Assembly[] Asm = { typeof(GAME).Assembly, typeof(Engine).Assembly };
	/// <summary>
	/// Matches a full or short type name; the first hit in assembly order wins, so "Dialog"
	/// resolves to the game's Dialog class.
	/// </summary>
	static Type Find(string name) => Asm.SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.FullName == name || t.Name == name);
	/// <summary>
	/// The last name passed to Load. It is set even when Scenes.Build reports the scene as unknown.
	/// </summary>
	public string Scene;

	/// <summary>
	/// Every singleton and store/ads/platform static is cleared before the scene is built. Without
	/// a seed, Random keeps whatever state it already had.
	/// </summary>
	public Session(string scene = "Main_Menu", int? seed = null)
	{
		Engine.Reset();
		Engine.PendingLevel = null;
		Engine.QuitRequested = false;
		Game_state.inst = null;
		SaveData.inst = null;
		Soal.inst = null;
		AchievementClass.inst = null;
		TapjoyUnity.Tapjoy.Reset();
		TapjoyUnity.TJPlacement.Reset();
		Soomla.Store.SoomlaStore.Reset();
		Soomla.Store.StoreEvents.Reset();
		GooglePlayGames.PlayGamesPlatform.Reset();
		if (seed != null) UnityEngine.Random.InitState(seed.Value);
		Load(scene);
	}

	void Load(string scene)
	{
		Scene = scene;
		Scenes.Build(scene);
	}

	/// <summary>
	/// When a level is pending after the frame, the request is cleared, the engine objects are
	/// reset and the new scene is built. The new scene's first frame is therefore the next call to
	/// Frame.
	/// </summary>
	public void Frame()
	{
		Engine.Frame();
		var next = Engine.PendingLevel;
		if (next == null) return;
		Engine.PendingLevel = null;
		Engine.Reset();
		Load(next);
	}

	/// <summary>
	/// Stops early once quit is requested; n of zero or less runs no frames.
	/// </summary>
	public void Frames(int n)
	{
		for (int i = 0; i < n && !Engine.QuitRequested; i++) Frame();
	}

	/// <summary>
	/// Returns everything the commands printed. The finally block puts the original writer back
	/// even if a command throws.
	/// </summary>
	public string Run(params string[] lines)
	{
		var old = Console.Out;
		var w = new StringWriter();
		Console.SetOut(w);
		try { foreach (var l in lines) Exec(l); }
		finally { Console.SetOut(old); }
		return w.ToString();
	}

	/// <summary>
	/// Clones a hidden template found under "Prefabs", activates the clone, moves it under
	/// powerup_parent when that exists, then sets its world position. First throws when no such
	/// template exists.
	/// </summary>
	public Transform Place(string prefab, float x, float y)
	{
		var p = Engine.Objects.First(o => o.name == prefab && o.transform.parent != null && o.transform.parent.name == "Prefabs");
		var c = UnityEngine.Object.Instantiate(p);
		c.SetActive(true);
		var parent = Engine.Objects.FirstOrDefault(o => o.name == "powerup_parent");
		if (parent != null) c.transform.SetParent(parent.transform, false);
		c.transform.position = new Vector3(x, y, 0);
		return c.transform;
	}

	static void Err(string m) => Console.WriteLine("[error] " + m);

	/// <summary>
	/// Splits at the first space into a command and its trimmed argument. Parse, index and cast
	/// failures become "[error]" lines; other exceptions propagate to the caller.
	/// </summary>
	public void Exec(string line)
	{
		line = line.Trim();
		int sp = line.IndexOf(' ');
		string cmd = sp < 0 ? line : line.Substring(0, sp), arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
		try { Exec(cmd, arg, line); }
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is InvalidCastException) { Err(line + ": " + e.Message); }
	}

	void Exec(string cmd, string arg, string line)
	{
		var inv = CultureInfo.InvariantCulture;
		switch (cmd)
		{
			case "": break;
			// Seconds become frames at 60 per second: "wait 0.5" runs 30 frames, and "wait 0.01"
			// rounds 0.6 up to 1 frame.
			case "wait": Frames((int)Math.Round(float.Parse(arg, inv) * 60)); break;
			case "press": Press(arg); break;
			// A tap at (540, 960): one frame with the touch beginning and one with it ending.
			case "touch":
				Input.SetTouch(new Vector2(540, 960), TouchPhase.Began); Frame();
				Input.SetTouch(new Vector2(540, 960), TouchPhase.Ended); Frame();
				break;
			// Points are given as "x,y" pairs separated by spaces. Each point gets one frame with
			// the button held, then a release at the last point takes one more frame, so 3 points
			// run 4 frames. A pair missing its y throws IndexOutOfRange, which Exec reports.
			case "stroke":
				var pts = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split(','))
					.Select(p => new Vector3(float.Parse(p[0], inv), float.Parse(p[1], inv), 0)).ToArray();
				if (pts.Length == 0) { Err("stroke: no points"); break; }
				foreach (var p in pts) { Input.SetMouse(p, true); Frame(); }
				Input.SetMouse(pts[pts.Length - 1], false); Frame();
				break;
			case "key":
				if (arg != "escape") { Err("unknown key: " + arg); break; }
				Input.PressKey(KeyCode.Escape); Frame();
				break;
			case "background": Engine.ApplicationPause(true); Frame(); break;
			case "foreground": Engine.ApplicationPause(false); Frame(); break;
			case "type":
				// Uses the first active InputField in Engine.Objects order.
				var f = Active<InputField>().FirstOrDefault();
				if (f == null) Err("no active InputField"); else f.text = arg;
				break;
			case "show": Show(); break;
			default: Err("unknown command: " + line); break;
		}
	}

	/// <summary>
	/// Components of type T on objects that are active in the hierarchy.
	/// </summary>
	static System.Collections.Generic.IEnumerable<T> Active<T>() where T : Component =>
		Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).Where(c => c != null);

	/// <summary>
	/// Takes the form "press Type.Method [value]". The split happens at the last dot, so namespaced
	/// types work, and the value is everything after the first space.
	/// </summary>
	void Press(string arg)
	{
		int sp = arg.IndexOf(' ');
		string target = sp < 0 ? arg : arg.Substring(0, sp), val = sp < 0 ? null : arg.Substring(sp + 1).Trim();
		int dot = target.LastIndexOf('.');
		var type = dot < 0 ? null : Find(target.Substring(0, dot));
		if (type == null) { Err("press: unknown type in " + target); return; }
		string name = target.Substring(dot + 1);
		// As a button wired in the scene: the active component, else one on a closed panel whose parent is shown.
		var comp = Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent(type)).FirstOrDefault(c => c != null)
			?? Engine.Objects.Where(o => o.transform.parent == null || o.transform.parent.gameObject.activeInHierarchy)
				.Select(o => o.GetComponent(type)).FirstOrDefault(c => c != null);
		if (comp == null) { Err("press: no active " + type.Name); return; }
		// Without a value, a method qualifies if all its parameters are optional. With a value, it
		// needs at least one parameter and all the rest optional. The first match in reflection
		// order is used.
		var m = type.GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(x => x.Name == name).FirstOrDefault(x =>
		{
			var ps = x.GetParameters();
			return val == null ? ps.All(p => p.IsOptional) : ps.Length > 0 && ps.Skip(1).All(p => p.IsOptional);
		});
		if (m == null) { Err("press: no method " + target + (val == null ? "()" : "(" + val + ")")); return; }
		var pars = m.GetParameters();
		var args = new object[pars.Length];
		// Every parameter starts at its default; the value replaces only the first, converted with
		// the invariant culture. A bad value throws FormatException, which Exec reports.
		for (int i = 0; i < pars.Length; i++) args[i] = pars[i].DefaultValue;
		if (val != null) args[0] = Convert.ChangeType(val, pars[0].ParameterType, CultureInfo.InvariantCulture);
		// An exception inside the pressed method is printed, and a frame still runs afterwards.
		try { m.Invoke(comp, args); }
		catch (TargetInvocationException e) { Err(type.Name + "." + name + ": " + e.InnerException?.Message); }
		Frame();
	}

	/// <summary>
	/// Joins names from the root down, for example "Canvas/Mission/title_txt".
	/// </summary>
	static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;

	/// <summary>
	/// Roots are copied to a list before walking the tree.
	/// </summary>
	void Show()
	{
		foreach (var o in Engine.Objects.Where(o => o.transform.parent == null).ToList()) Show(o.transform);
	}

	void Show(Transform t)
	{
		// Uses activeSelf, so an object that is closed itself hides its whole subtree, while
		// active children of closed parents are still visited.
		if (!t.gameObject.activeSelf) return;
		var x = t.GetComponent<Text>();
		// Newlines are escaped so each label prints on one line.
		if (x != null && !string.IsNullOrEmpty(x.text)) Console.WriteLine(Path(t) + ": " + x.text.Replace("\n", "\\n"));
		var l = t.GetComponent<LineRenderer>();
		if (l != null && l.positionCount > 0)
			Console.WriteLine(Path(t) + ": " + string.Join(" ", Enumerable.Range(0, l.positionCount).Select(i => l.GetPosition(i).x.ToString(CultureInfo.InvariantCulture) + "," + l.GetPosition(i).y.ToString(CultureInfo.InvariantCulture))));
		for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i));
	}
}
