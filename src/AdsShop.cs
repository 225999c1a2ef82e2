/*
 * Runs a coin shop panel whose state lives in SaveData's current save. init hides the ads-removal
 * button once ads are removed, and sets the bonus and video labels. getDailyBonusCoin grants 500
 * coins when 12 hours have passed since lastBonus. watchVideo starts a rewarded video and hands
 * doGetRewardVideo to the ads handler, which grants 300 coins. Each grant saves the game,
 * refreshes coin_txt and opens Dialog.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using TapjoyUnity;

public class AdsShop : MonoBehaviour {

	public Transform Dialog;

	public Transform adsRemoval_btn;
	public Transform dailyBonus_btn;
	public Transform watchVideo_btn;

	public Text coin_txt;
	public Text video_txt;
	public Text reward_txt;

	// Use this for initialization
	void Start () {
	}
	// Update is called once per frame
	void Update () {
	}

	public void init(){
		DateTime now = DateTime.Now;

		adsRemoval_btn.gameObject.SetActive(!SaveData.getInst().CurrentSave.isAdsRemoved);
		// Hours left are truncated and floored at 1, so the label never shows 0 or a negative
		// count. For example, 3.5 hours elapsed gives 8.5, shown as 8.
		int hours = (int)Math.Max( (12 - (now - SaveData.getInst().CurrentSave.lastBonus).TotalHours), 1);
		if((now - SaveData.getInst().CurrentSave.lastBonus).TotalHours >= 12){
			reward_txt.text = TEXT.DAILY_COIN_READY;
		}else{
			reward_txt.text = TEXT.WAIT_DAILY_COIN + hours + TEXT.WAIT_DAILY_COIN_2;
		}

		if (Game_state.getInst ().adsHandler.isVideoAvailable()) {
			video_txt.text = TEXT.WATCH_VIDEO+300 +TEXT.COIN_2;
		}else{
			video_txt.text = TEXT.NO_VIDEO;
		}

	}

	public void getDailyBonusCoin(){
		DateTime now = DateTime.Now;

		// A call before 12 hours have passed does nothing, with no message.
		if( (now - SaveData.getInst().CurrentSave.lastBonus).TotalHours >= 12 ){
			Tapjoy.TrackEvent ("ECONOMY", "get_daily_reward", 1);
			Game_state.getInst ().sound.eventPlay ("sounds/sfx/sfx_purchase");
			SaveData.getInst().CurrentSave.lastBonus = now;
			SaveData.getInst().addCoins(500);
			SaveData.getInst().SaveGame(SaveData.getInst().CurrentSave);
			coin_txt.text = TEXT.CoinFormat (SaveData.getInst ().getCoins ());
			// lastBonus was just set to now, so this always yields 12.
			int hours = (int)Math.Max( (12 - (now - SaveData.getInst().CurrentSave.lastBonus).TotalHours), 1);
			reward_txt.text = TEXT.WAIT_DAILY_COIN + hours + TEXT.WAIT_DAILY_COIN_2;
			Dialog.GetComponent<Dialog> ().initDialog (TEXT.GET_DAILY_COIN +500 +TEXT.COIN,null, null, null);
		}
	}

	public void watchVideo(){
		if (Game_state.getInst().adsHandler.isVideoAvailable()) {
			Tapjoy.TrackEvent ("ECONOMY", "watch_video_reward", 1);
			Game_state.getInst ().sound.eventPlay ("sounds/sfx/sfx_click");
			Game_state.getInst ().adsHandler.PlayRewardVideo ();
			// The 300 coins are granted only when the ads handler invokes this callback on closing
			// the video.
			Game_state.getInst ().adsHandler.doFunctionCloseVideo = doGetRewardVideo;
		}

	}

	public void doGetRewardVideo(){
		Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_purchase");
		SaveData.getInst().addCoins(300);
		SaveData.getInst().SaveGame(SaveData.getInst().CurrentSave);
		coin_txt.text = TEXT.CoinFormat (SaveData.getInst ().getCoins ());
		Dialog.GetComponent<Dialog> ().initDialog (TEXT.GET_DAILY_COIN +300 +TEXT.COIN,null, null, null);
	}

}
