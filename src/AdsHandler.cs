/*
 * Runs two ad placements. The constructor subscribes to the static dismiss event and requests
 * content for both placements. Interstitials show only when ready and ads are not removed in the
 * save. Every dismissed placement is requested again, and when the video closes the one-shot
 * callback is cleared before it runs, so it fires once and may safely set a new callback.
 */
using TapjoyUnity;

public delegate void DoFunctionCloseVideo();

/// <summary>
/// Interstitials and reward videos through two Tapjoy placements, each requested again after it is dismissed.
/// </summary>
public class AdsHandler {

	public DoFunctionCloseVideo doFunctionCloseVideo;
	private TJPlacement interstitial;
	private TJPlacement video;

	public AdsHandler(){
		TJPlacement.OnContentDismiss += HandlePlacementContentDismiss;
		interstitial = TJPlacement.CreatePlacement("interstitial");
		video = TJPlacement.CreatePlacement("reward_video");
		interstitial.RequestContent();
		video.RequestContent();
	}

	public bool IsInterstitialLoaded(){
		return !SaveData.getInst().CurrentSave.isAdsRemoved && interstitial.IsContentReady();
	}

	public void ShowInterstitial(){
		if (IsInterstitialLoaded()) {
			interstitial.ShowContent();
		}
	}

	public bool isVideoAvailable(){
		return video.IsContentReady();
	}

	public void PlayRewardVideo(){
		video.ShowContent();
	}

	private void HandlePlacementContentDismiss(TJPlacement placement){
		placement.RequestContent();
		if (placement == video && doFunctionCloseVideo != null) {
			DoFunctionCloseVideo close = doFunctionCloseVideo;
			doFunctionCloseVideo = null;
			close();
		}
	}
}
