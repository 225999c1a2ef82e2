// Stand-in for Unity's player loop (UnityEngine): the host hooks the player and other stand-ins drive frames with.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Inv { public MonoBehaviour mb; public string method; public float due, repeat; }
		internal class Co { public MonoBehaviour mb; public IEnumerator e; public string name; public bool eof; public int frame; }
		internal class Timer { public Animator a; public string method; public float due; }
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> pending = new List<Object>();
		internal static List<Inv> invokes = new List<Inv>();
		internal static List<Timer> timers = new List<Timer>();
		static List<Co> cos = new List<Co>();
		static List<Action> next = new List<Action>();
		static Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();
		static int frameNo;

		public static IEnumerable<GameObject> Objects => objects.ToArray();
		public static string PendingLevel { get; set; }
		public static bool QuitRequested { get; set; }
		internal static void NextFrame(Action a) => next.Add(a);

		public static void Reset()
		{
			foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.comps) c.destroyed = true; }
			objects.Clear(); pending.Clear(); invokes.Clear(); timers.Clear(); cos.Clear(); next.Clear();
			Time.time = 0;
			Input.Clear();
		}

		internal static MethodInfo Find(Type type, string name, params Type[] args)
		{
			if (cache.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
			return cache[(type, name)] = m;
		}

		static void Try(Action a, string where)
		{
			try { a(); }
			catch (Exception e)
			{
				if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				Console.WriteLine("[error] " + where + ": " + e.Message);
			}
		}

		internal static void Call(Component c, string method, params object[] args)
		{
			MethodInfo m = Find(c.GetType(), method, args.Select(a => a.GetType()).ToArray());
			if (m != null) Try(() => m.Invoke(c, args), c.GetType().Name + "." + method);
		}

		static bool Live(Behaviour b) => !b.destroyed && b.enabled && b.go.activeInHierarchy;

		static List<Behaviour> Behaviours() => objects.SelectMany(g => g.comps).OfType<Behaviour>().ToList();

		public static void Frame()
		{
			frameNo++;
			Action[] acts = next.ToArray();
			next.Clear();
			foreach (Action a in acts) Try(a, a.Method.DeclaringType?.Name + "." + a.Method.Name);
			foreach (Behaviour b in Behaviours())
				if (!b.awake && !b.destroyed && b.go.activeInHierarchy) { b.awake = true; Call(b, "Awake"); }
			foreach (Behaviour b in Behaviours())
				if (!b.started && Live(b))
				{
					b.started = true;
					if (b is Animator an) an.Fire(null); else Call(b, "Start");
				}
			List<Behaviour> bs = Behaviours();
			// FixedUpdate runs exactly once per frame before Update, whereas Unity runs it on a
			// fixed timestep, zero or more times per frame.
			foreach (Behaviour b in bs) if (b.started && Live(b)) Call(b, "FixedUpdate");
			foreach (Behaviour b in bs) if (b.started && Live(b)) Call(b, "Update");
			foreach (Inv i in invokes.ToArray())
			{
				if (!invokes.Contains(i) || i.due > Time.time + 1e-4f) continue;
				if (i.repeat >= 0 && !i.mb.destroyed) i.due += i.repeat; else invokes.Remove(i);
				if (!i.mb.destroyed) Call(i.mb, i.method);
			}
			foreach (Timer t in timers.ToArray())
			{
				if (t.due > Time.time + 1e-4f) continue;
				timers.Remove(t);
				if (!t.a.destroyed && t.a.go.activeInHierarchy)
					foreach (MonoBehaviour mb in t.a.go.GetComponents<MonoBehaviour>()) Call(mb, t.method);
			}
			// A coroutine resumes on the next frame for any yielded value except
			// WaitForEndOfFrame, so timed waits that Unity would honour end after one frame.
			foreach (Co c in cos.ToArray()) if (!c.eof && c.frame != frameNo) Step(c);
			foreach (Co c in cos.ToArray()) if (c.eof) Step(c);
			foreach (Object o in pending.ToArray()) Remove(o);
			pending.Clear();
			Time.time += Time.deltaTime;
			Input.EndFrame();
		}

		static void Remove(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject g)
			{
				g.transform.SetParent(null, false);
				Kill(g);
			}
			else if (o is Component c) { c.destroyed = true; c.go.comps.Remove(c); }
		}

		static void Kill(GameObject g)
		{
			g.destroyed = true;
			objects.Remove(g);
			foreach (Component c in g.comps) c.destroyed = true;
			foreach (Transform k in g.transform.kids) Kill(k.go);
		}

		internal static void StartCoroutine(MonoBehaviour mb, IEnumerator e)
		{
			string n = e.GetType().Name;
			var c = new Co { mb = mb, e = e, name = n.StartsWith("<") ? n.Substring(1, n.IndexOf('>') - 1) : n };
			cos.Add(c);
			Step(c);
		}

		static void Step(Co c)
		{
			bool more = false;
			if (!c.mb.destroyed && c.mb.go.activeInHierarchy)
				Try(() => more = c.e.MoveNext(), c.mb.GetType().Name + "." + c.name);
			c.frame = frameNo;
			if (more) c.eof = c.e.Current is WaitForEndOfFrame; else cos.Remove(c);
		}

		internal static void Activated(GameObject g, bool on)
		{
			foreach (Animator a in g.GetComponents<Animator>())
				if (!on) { a.values.Clear(); timers.RemoveAll(t => t.a == a); }
				else if (a.started && a.enabled) a.Fire(null);
			foreach (Transform k in g.transform.kids) if (k.go.active) Activated(k.go, on);
		}

		public static void ApplicationPause(bool paused)
		{
			foreach (Behaviour b in Behaviours()) if (!b.destroyed && b.go.activeInHierarchy) Call(b, "OnApplicationPause", paused);
		}
	}
}
