// Stand-in for Unity's built-in components and assets (UnityEngine): Camera, Animator, AudioSource, LineRenderer and others.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float aspect = 1080f / 1920f;
		public static Camera main { get { GameObject g = GameObject.FindGameObjectWithTag("MainCamera"); return g is null ? null : g.GetComponent<Camera>(); } }
		/// <summary>
		/// This maps screen to world by a fixed shift of half the 1080x1920 screen, ignoring the
		/// camera's position and projection.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position) => new Vector3(position.x - 540, position.y - 960, position.z);
	}

	public class Animator : Behaviour
	{
		internal List<(string name, object value)> values = new List<(string, object)>();
		internal List<(string parameter, float delay, string method)> events = new List<(string, float, string)>();
		object Get(string name) { int i = values.FindIndex(p => p.name == name); return i < 0 ? null : values[i].value; }
		void Set(string name, object value) { values.RemoveAll(p => p.name == name); values.Add((name, value)); }
		public void AddEvent(string parameter, float delay, string method) => events.Add((parameter, delay, method));
		public bool GetBool(string name) => Get(name) is bool b && b;
		public void SetBool(string name, bool value)
		{
			bool old = GetBool(name);
			Set(name, value);
			if (value && !old) Fire(name);
		}
		public int GetInteger(string name) => Get(name) is int i ? i : 0;
		public void SetInteger(string name, int value) => Set(name, value);
		internal void Fire(string parameter)
		{
			foreach (var e in events)
				if (e.parameter == parameter) Engine.timers.Add(new Engine.Timer { a = this, method = e.method, due = Time.time + e.delay });
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }
		bool paused;
		/// <summary>
		/// Playback is only logged and no sound is produced; isPlaying stays true until Stop or
		/// Pause even for a non-looping clip, which in Unity turns false when the clip ends.
		/// </summary>
		public void Play() { paused = false; isPlaying = true; Console.WriteLine((loop ? "[sound] music " : "[sound] play ") + clip?.name); }
		public void Stop() { paused = isPlaying = false; Console.WriteLine("[sound] stop " + clip?.name); }
		public void Pause() { if (!isPlaying) return; paused = true; isPlaying = false; Console.WriteLine("[sound] pause " + clip?.name); }
		public void UnPause() { if (!paused) return; paused = false; isPlaying = true; Console.WriteLine("[sound] resume " + clip?.name); }
		public void PlayOneShot(AudioClip clip) => Console.WriteLine("[sound] play " + clip?.name);
	}

	public class LineRenderer : Component
	{
		internal List<Vector3> points = new List<Vector3>();
		/// <summary>
		/// Colour and width calls are ignored.
		/// </summary>
		public void SetColors(Color start, Color end) { }
		public void SetWidth(float start, float end) { }
		public int positionCount
		{
			get => points.Count;
			set { while (points.Count < value) points.Add(Vector3.zero); if (points.Count > value) points.RemoveRange(value, points.Count - value); }
		}
		public void SetVertexCount(int count) => positionCount = count;
		public void SetPosition(int index, Vector3 position) => points[index] = position;
		public Vector3 GetPosition(int index) => points[index];
	}

	public class GUITexture : Behaviour { }

	public class ParticleSystem : Component { }

	public class Sprite : Object { }

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class AudioClip : Object { }

	public class WaitForEndOfFrame { }

	public class HideInInspector : Attribute { }

	public class Header : Attribute
	{
		public Header(string header) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}
}
