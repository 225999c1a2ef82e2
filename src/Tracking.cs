using TapjoyUnity;

/// <summary>
/// Reports sign-ins and paid purchases as Tapjoy events.
/// </summary>
public class Tracking {

	public void track(string userID, string userName, string email){
		Tapjoy.TrackEvent("USER", "login", userID, userName + " " + email, 1);
	}

	public void trackBuy(string userID, string userName, string email, string itemId, string currency, string price, string orderId){
		Tapjoy.TrackEvent("PURCHASE", itemId, userID + " " + orderId, currency + " " + price, 1);
	}
}
