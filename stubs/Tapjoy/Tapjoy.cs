// Stand-in for the Tapjoy Unity SDK's Tapjoy class (TapjoyUnity): analytics calls print `[tapjoy] ...`.
using System;

namespace TapjoyUnity
{
	public static class Tapjoy
	{
		public static event Action OnConnectSuccess, OnConnectFailure;

		static void P(params object[] a) { Console.WriteLine("[tapjoy] " + string.Join(" ", a)); }

		/// <summary>
		/// These calls only print to the console; nothing is sent to Tapjoy.
		/// </summary>
		public static void TrackEvent(string category, string name, long value) { P("event", category, name, value); }
		public static void TrackEvent(string category, string name, string p1, string p2, long value) { P("event", category, name, p1, p2, value); }
		public static void TrackEvent(string category, string name, string p1, string p2, string n1, long v1, string n2, long v2, string n3, long v3) { P("event", category, name, p1, p2, n1, v1, n2, v2, n3, v3); }
		public static void TrackPurchaseInGooglePlayStore(string skuDetails, string purchaseData, string signature, string campaignId) { P("purchase", skuDetails, purchaseData, signature, campaignId); }
		public static void SetUserLevel(int level) { P("level", level); }
		public static void Reset() { OnConnectSuccess = OnConnectFailure = null; }
	}
}
