/*
 * Connects the Tapjoy SDK's static connection events and placement events to handler methods of
 * this class. The constructor does the subscribing, while each handler, like showContent, has an
 * empty body, so the events arrive but trigger nothing.
 */
using UnityEngine;
using TapjoyUnity;

public class TapjoyHandler {
	public TapjoyHandler(){
		
		// These events are static, so every new instance attaches its own set of handlers.
		Tapjoy.OnConnectSuccess += HandleConnectSuccess;
		Tapjoy.OnConnectFailure += HandleConnectFailure;
		TJPlacement.OnRequestSuccess += HandlePlacementRequestSuccess;
		TJPlacement.OnRequestFailure += HandlePlacementRequestFailure;
		TJPlacement.OnContentReady += HandlePlacementContentReady;
		TJPlacement.OnContentShow += HandlePlacementContentShow;
		TJPlacement.OnContentDismiss += HandlePlacementContentDismiss;
	}

	public void showContent(){
	}


	public void HandleConnectSuccess() {
	}

	public void HandleConnectFailure() {
	}

	public void HandlePlacementRequestSuccess(TJPlacement placement) {
	}

	public void HandlePlacementRequestFailure(TJPlacement placement, string error) {
	}

	public void HandlePlacementContentReady(TJPlacement placement) {
	}

	public void HandlePlacementContentShow(TJPlacement placement) {
	}

	public void HandlePlacementContentDismiss(TJPlacement placement) {
	}


}
