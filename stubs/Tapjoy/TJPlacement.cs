// Stand-in for the Tapjoy Unity SDK's TJPlacement (TapjoyUnity): content is always there; shown content is dismissed on the next frame.
using System;
using UnityEngine;

namespace TapjoyUnity
{
	public class TJPlacement
	{
		public static event Action<TJPlacement> OnRequestSuccess, OnContentReady, OnContentShow, OnContentDismiss;
		public static event Action<TJPlacement, string> OnRequestFailure;
		string name;
		bool ready;

		public static TJPlacement CreatePlacement(string name) { return new TJPlacement { name = name }; }
		public void RequestContent() { ready = true; OnRequestSuccess?.Invoke(this); OnContentReady?.Invoke(this); }
		public bool IsContentReady() { return ready; }
		public void ShowContent()
		{
			ready = false;
			Console.WriteLine("[tapjoy] show " + name);
			OnContentShow?.Invoke(this);
			Engine.NextFrame(() => OnContentDismiss?.Invoke(this));
		}
		public static void Reset() { OnRequestSuccess = OnContentReady = OnContentShow = OnContentDismiss = null; OnRequestFailure = null; }
	}
}
