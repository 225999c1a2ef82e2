// Stand-in for Unity's Input (UnityEngine): touches, mouse and keys set by the player for each frame.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Only mouse button 0 is tracked, so any other button never reads as held; Unity also tracks
	/// buttons 1 and 2.
	/// </summary>
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { Escape }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static List<Touch> touches = new List<Touch>();
		static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static bool held, wasHeld;
		static Vector3 mouse;

		public static void SetTouch(Vector2 position, TouchPhase phase) { touches.Clear(); touches.Add(new Touch { position = position, phase = phase }); }
		public static void SetMouse(Vector3 position, bool held) { mouse = position; Input.held = held; }
		public static void PressKey(KeyCode key) => keys.Add(key);

		public static int touchCount => touches.Count;
		public static Touch GetTouch(int index) => touches[index];
		public static Vector3 mousePosition => mouse;
		public static bool GetMouseButton(int button) => button == 0 && held;
		public static bool GetMouseButtonDown(int button) => button == 0 && held && !wasHeld;
		public static bool GetMouseButtonUp(int button) => button == 0 && !held && wasHeld;
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

		internal static void EndFrame() { touches.Clear(); keys.Clear(); wasHeld = held; }
		internal static void Clear() { EndFrame(); held = wasHeld = false; mouse = Vector3.zero; }
	}
}
