/*
 * Drives the shop panel's three tabs (power-ups, coins and ads). Each tab is shown by first hiding
 * all tabs and highlights through SHOP_init, then enabling one. Opening the shop sets the shop
 * state and starts on the power-up tab. Closing restores main-menu, in-game or game-over state
 * depending on the screen the player came from. When it returns to the power-up picker, it re-runs
 * the picker's init so that coins or stock bought in the shop appear there.
 */
using UnityEngine;
using UnityEngine.UI;
using TapjoyUnity;

public class SHOP_MENU : MonoBehaviour {

	public Transform shop_powerup;
	public Transform  shop_coin;
	public Transform  shop_ads;
	public Text coin_txt;

	public Transform pu_highlight; 
	public Transform coin_highlight; 
	public Transform ads_highlight; 
	
	void Start () {
	}

	void Update () {
	}
	public void SHOP_open(){
		Game_state.getInst ().sound.eventPlay ("sounds/sfx/sfx_click");
		coin_txt.text = TEXT.CoinFormat(SaveData.getInst ().getCoins ());
		this.gameObject.SetActive (true); 
		Game_state.getInst ().setState (Game_state.STATE_SHOP);
		SHOP_init ();
		pu_highlight.gameObject.SetActive(true);
		shop_powerup.gameObject.SetActive (true); 
		this.gameObject.GetComponent<IAPShop>().init();
	}
	public void SHOP_close(){
		Game_state.getInst ().sound.eventPlay ("sounds/sfx/sfx_cancel");
		this.gameObject.SetActive (false);
		if (Game_state.getInst ().ScreenState == Game_state.SCREEN_MM) {
			Game_state.getInst ().setState (Game_state.STATE_MM);
		} else {
			// An active picker means the shop was opened from it; otherwise the in-game screen was
			// at game over.
			if (GameObject.FindGameObjectWithTag ("GameControl").GetComponent<GAME>().PU_Picker.gameObject.activeSelf) {
				Game_state.getInst ().setState (Game_state.STATE_INGAME);
				GameObject.FindGameObjectWithTag ("GameControl").GetComponent<GAME>().PU_Picker.GetComponent<PU_List> ().init ();
			} else {
				Game_state.getInst ().setState (Game_state.STATE_GAMEOVER);
			}
		}
		this.gameObject.GetComponent<IAPShop>().exit();
	}
	public void SHOP_open_power(){
		Game_state.getInst ().sound.eventPlay ("sounds/sfx/sfx_browse");
		SHOP_init ();
		pu_highlight.gameObject.SetActive (true);
		shop_powerup.gameObject.SetActive (true);
	}
	public void SHOP_open_coins(){
		Tapjoy.TrackEvent ("UI", "shop_coin_click", 1);
		Game_state.getInst ().sound.eventPlay ("sounds/sfx/sfx_browse");
		SHOP_init ();
		coin_highlight.gameObject.SetActive (true);
		shop_coin.gameObject.SetActive (true); 
	}
	public void SHOP_open_ads(){
		Game_state.getInst ().sound.eventPlay ("sounds/sfx/sfx_browse");
		SHOP_init ();
		shop_ads.gameObject.SetActive (true);
		ads_highlight.gameObject.SetActive (true);
		shop_ads.gameObject.GetComponent<AdsShop>().init();
	}

	/// <summary>
	/// This also sets STATE_SHOP again, so every tab switch keeps the shop state.
	/// </summary>
	public void SHOP_init(){
		pu_highlight.gameObject.SetActive (false);
		coin_highlight.gameObject.SetActive (false);
		ads_highlight.gameObject.SetActive (false);
		Game_state.getInst ().setState (Game_state.STATE_SHOP);
		shop_powerup.gameObject.SetActive (false); 
		shop_coin.gameObject.SetActive (false);
		shop_ads.gameObject.SetActive (false);
	}

	/// <summary>
	/// Adds one million coins and saves at once, with no purchase flow.
	/// </summary>
	public void cheat_coin(){
		Game_state.getInst ().sound.eventPlay ("sounds/sfx/sfx_click");
		SaveData.getInst ().addCoins (1000000);
		coin_txt.text = TEXT.CoinFormat(SaveData.getInst().getCoins());
		SaveData.getInst ().SaveGame (SaveData.getInst().CurrentSave);
	}
}
