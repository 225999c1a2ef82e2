/*
 * Runs a pre-game picker where the player fills up to three slots with power-ups, using owned ones
 * or buying them from a provisional coin balance. init copies the saved coins and slots into
 * working state; buyOrUse_PU toggles a power-up in or out of a slot and refunds a purchase made in
 * this session; Update_page redraws every button after each change. Coin spending and bought
 * counts are committed only when Play_pressed calls Proceed_BuyPU. In tutorial mode only the first
 * button works, and it fills slot 0.
 */
using UnityEngine;
using UnityEngine.UI;
using TapjoyUnity;

public class PU_List : MonoBehaviour {

	public Transform[] PU_btn;
	public SHOP_MENU shopmenu;
	public Dialog dialog;
		
	public Text coin_text;
	public Sprite imageUsed;
	public Sprite grayBtn;


	/// <summary>
	/// Provisional coin balance: purchases subtract from it and unselecting refunds it. It is
	/// written to the save only in Proceed_BuyPU.
	/// </summary>
	private long coinTemp;
	/// <summary>
	/// Power-up ids bought in this session, with -1 for a free entry; a purchase also needs a free
	/// slot, so three entries suffice.
	/// </summary>
	private int[] tempBuy_PU;
	/// <summary>
	/// Slot contents by power-up id, with -1 for empty. It is assigned the saved PU_Slot array
	/// itself, so edits show in CurrentSave at once.
	/// </summary>
	private int[] tempSlot_PU;
	private int countSlotFilled;

	void Start () {	 
	}

	void Update () {
	}
	public void init(){

		// The tutorial clears the slots and grants three of power-up 0, so the guided pick costs
		// nothing.
		if(SaveData.getInst().CurrentSave.Tutorial_on){
			SaveData.getInst().CurrentSave.PU_Slot = new int[3]{-1,-1,-1};
			SaveData.getInst().CurrentSave.PU_Have[0]=3;
		}
		PU_btn[0].GetComponent<Button>().interactable = true;	
		for(int i=1;i<PU_btn.Length;i++){
			PU_btn[i].GetComponent<Button>().interactable = !SaveData.getInst().CurrentSave.Tutorial_on;
		}
		coinTemp = SaveData.getInst ().getCoins ();
		coin_text.text = TEXT.CoinFormat(SaveData.getInst().getCoins());

		tempBuy_PU = new int[3]{ -1, -1, -1 };
		tempSlot_PU = SaveData.getInst ().CurrentSave.PU_Slot;
		// Empty any saved slot whose power-up is no longer owned; for example, {2,-1,-1} with
		// PU_Have[2] == 0 becomes {-1,-1,-1}.
		for (int i = 0; i < tempSlot_PU.Length; i++) {
			if (tempSlot_PU [i] < 0)
				continue;
			if (SaveData.getInst ().CurrentSave.PU_Have [tempSlot_PU [i]] <= 0)
				tempSlot_PU [i] = -1;
		}

		countSlotFilled = 0;
		for (int i = 0; i < tempSlot_PU.Length; i++) {
			if (tempSlot_PU [i] > -1)
				countSlotFilled++;
		}
		Update_page();

	}

	public void buyOrUse_PU(int pu){
		// Whatever pu is, this fills slot 0 with power-up 0 and disables its button so it can't be
		// toggled back.
		if (SaveData.getInst ().CurrentSave.Tutorial_on) {
			SaveData.getInst ().CurrentSave.PU_Slot[0]=0;
			PU_btn[0].GetComponent<Button>().interactable = false;
			tempSlot_PU[0] = 0;
			Update_page();
			return;
		}
		// Recounts filled slots while searching for pu; on a match, the decrement removes the slot
		// being cleared.
		countSlotFilled=0;
		for (int i = 0; i < tempSlot_PU.Length; i++) {
			if (tempSlot_PU [i] > -1)
				countSlotFilled++;
			if (tempSlot_PU [i] == pu) {
				countSlotFilled--;
				tempSlot_PU [i] = -1;
				// A refund happens only if pu was bought in this session, at the same
				// PU_percentage price index used when buying; an owned power-up just goes back to
				// stock.
				for (int j = 0; j < tempBuy_PU.Length; j++) {
					if (tempBuy_PU [j] == pu) {
						tempBuy_PU [j] = -1;
						coinTemp += PU_Shop.PU_BuyPrice [pu, SaveData.getInst ().CurrentSave.PU_percentage [pu]];
						coin_text.text = TEXT.CoinFormat(coinTemp);
						break;
					}
				}
				Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_browse");
				Update_page ();
				return;
			}
		}
		// When all three slots are full, new picks are ignored until one is removed.
		if (countSlotFilled>= 3)
			return;
		
		if (SaveData.getInst ().CurrentSave.PU_Have [pu] > 0) {
			use_PU (pu);
		} else {
			buy_PU (pu);
		}
	}
	/// <summary>
	/// Reserves the price from coinTemp, records pu in tempBuy_PU and slots it. For example,
	/// coinTemp 500 and a price of 300 leave 200 shown. If coins are short, the dialog's yes button
	/// opens the coin shop and its no button offers a reward video.
	/// </summary>
	private void buy_PU(int pu){
		if(coinTemp>=PU_Shop.PU_BuyPrice[pu,SaveData.getInst().CurrentSave.PU_percentage[pu]]){
			for(int i=0;i<tempBuy_PU.Length;i++){
				if(tempBuy_PU[i]==-1){
					tempBuy_PU[i] = pu;
					break;
				}
			}
			Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_browse");
			coinTemp-=PU_Shop.PU_BuyPrice[pu,SaveData.getInst().CurrentSave.PU_percentage[pu]];
			coin_text.text = TEXT.CoinFormat(coinTemp);
			use_PU(pu);
		}else{
			Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_cancel");
			dialog.initDialog(TEXT.NOT_ENOUGH_COIN,new Dialog.DoYesButton(buyCoin) ,new Dialog.DoNoButton(checkVideoAvailable),null);
		}
	}
	/// <summary>
	/// Puts pu in the first empty slot; callers have already checked that fewer than three are
	/// filled.
	/// </summary>
	private void use_PU(int pu){
		for (int i = 0; i < tempSlot_PU.Length; i++) {
			if (tempSlot_PU [i] == -1) {
				Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_browse");
				tempSlot_PU [i] = pu;
				countSlotFilled++;
				break;
			}
		}
		Update_page ();
	}

	public void Play_pressed(){
		GAME gamecontrol = GameObject.FindGameObjectWithTag ("GameControl").GetComponent<GAME>();
		if (SaveData.getInst ().CurrentSave.Tutorial_on) {
			Tutorial tutorial = gamecontrol.tutorial.GetComponent<Tutorial>();
			// While the tutorial runs, starting is blocked until its state is 8.
			if (gamecontrol.isTutorial && tutorial.getState () != 8)
				return;
		}
		Proceed_BuyPU ();
		Game_state.getInst ().sound.eventPlay ("sounds/sfx/sfx_click");
		gamecontrol._paused = false;
		gamecontrol.Ingame_PU.gameObject.GetComponent<Ingame_PU> ().reset (); 
		this.gameObject.SetActive (false);
	}

	/// <summary>
	/// Stores the working slots and coins, then increments PU_Have and logs a Tapjoy event for each
	/// bought id, and saves. A bought power-up ends up in stock as well as in its slot.
	/// </summary>
	private void Proceed_BuyPU(){
		SaveData.getInst().CurrentSave.PU_Slot = tempSlot_PU;
		SaveData.getInst().setCoins(coinTemp);
		for(int i=0;i<tempBuy_PU.Length;i++){
			if(tempBuy_PU[i]>-1){
				SaveData.getInst().CurrentSave.PU_Have[tempBuy_PU[i]]++;
				Tapjoy.TrackEvent( "ECONOMY", "buy_powerup", PU_Shop.PU_Name[tempBuy_PU[i]], ""+SaveData.getInst().CurrentSave.PU_percentage[tempBuy_PU[i]], 1);
			}
		}
		SaveData.getInst().SaveGame(SaveData.getInst().CurrentSave);
	}

	/// <summary>
	/// The first loop grays every button when three slots are full. The second shows the owned
	/// count under child 1 or the price under child 2, and marks slotted power-ups with imageUsed,
	/// which replaces the gray. PU_btn needs at least NUM_PU_INGAME entries.
	/// </summary>
	private void Update_page(){
		for (int i = 0; i < PU_Shop.NUM_PU_INGAME; i++) {
			PU_btn [i].transform.GetComponent<Image>().overrideSprite = (countSlotFilled >= 3) ? grayBtn : null;
		}
		for (int i = 0; i < PU_Shop.NUM_PU_INGAME; i++) {
			if (SaveData.getInst ().CurrentSave.PU_Have [i] > 0) {
				PU_btn [i].transform.GetChild(1).gameObject.SetActive(true); 
				PU_btn [i].transform.GetChild(1).GetChild (0).GetComponent<Text> ().text = ""+SaveData.getInst ().CurrentSave.PU_Have [i];
				PU_btn [i].transform.GetChild(2).gameObject.SetActive(false); 
			} else {
				PU_btn [i].transform.GetChild(1).gameObject.SetActive(false); 
				PU_btn [i].transform.GetChild(2).gameObject.SetActive(true); 
				PU_btn [i].transform.GetChild(2).GetComponent<Text> ().text = ""+TEXT.CoinFormat(PU_Shop.PU_BuyPrice[i,SaveData.getInst().CurrentSave.PU_percentage[i]]);
			}

			for(int j=0;j<tempSlot_PU.Length;j++){
				if (tempSlot_PU [j] == i) {
					PU_btn [i].transform.GetComponent<Image>().overrideSprite = imageUsed;
					break;
				}
			}
		}
	}
	private void buyCoin(){
		shopmenu.SHOP_open ();
		shopmenu.SHOP_open_coins ();
	}

	/// <summary>
	/// Reached through the not-enough-coins dialog's no button; it offers a video only when one is
	/// available.
	/// </summary>
	public void checkVideoAvailable(){
		if (Game_state.getInst().adsHandler.isVideoAvailable()) {
			dialog.initDialog(TEXT.WATCH_VIDEO_QUESTION,new Dialog.DoYesButton(watchVideo),null,null);
		}
	}

	public void watchVideo(){
		if (Game_state.getInst().adsHandler.isVideoAvailable()) {
			Tapjoy.TrackEvent ("ECONOMY", "watch_video_reward", 1);			
			Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_click");
			Game_state.getInst().adsHandler.PlayRewardVideo();
			// The close callback is set after the video starts; on close, doGetRewardVideo grants
			// the reward.
			Game_state.getInst().adsHandler.doFunctionCloseVideo = doGetRewardVideo;
		}
	}
	/// <summary>
	/// Adds 300 coins and saves, then re-runs init so coinTemp picks up the new balance. Because
	/// init resets tempBuy_PU and coinTemp, purchases pending in this session are dropped without
	/// charge.
	/// </summary>
	public void doGetRewardVideo(){
		Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_purchase");
		SaveData.getInst().addCoins(300); 
		SaveData.getInst().SaveGame(SaveData.getInst().CurrentSave);
		init();
		coin_text.text = TEXT.CoinFormat(SaveData.getInst().getCoins());
		dialog.initDialog(TEXT.GET_DAILY_COIN+300+TEXT.COIN,null,null,null);
	}
}
