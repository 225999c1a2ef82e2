/*
 * Runs the main menu screen. On first launch it starts sign-in and save loading, then shows a
 * splash that stays up until three seconds have passed and the load callback has run. After that,
 * Escape closes whichever submenu the shared game state records, or answers No on an open dialog.
 * The button handlers open panels and set the matching state, and the Escape routing depends on
 * that state. The load callback copies the audio flags from the save and counts logins to decide
 * when to offer a rate prompt.
 */
using UnityEngine;


public class Main_Menu : MonoBehaviour {

	public Transform Splash;
	public Transform Shop;
	public Transform Settings;
	public Transform Dialog;
	public Transform Profile;

	public Transform canvas;

	public Transform canvasHandler;

	/// <summary>
	/// Time.time when the splash began, which Update uses for the three-second minimum.
	/// </summary>
	private float timeSplash;

	/// <summary>
	/// Only doEnterSplash sets this, so the splash waits for the save to load even after three
	/// seconds.
	/// </summary>
	private bool isLoadSaveComplete;


	void Start () {
		AdjustScreen();
		Game_state.getInst().ScreenState = Game_state.SCREEN_MM;
		Game_state.getInst ().setState (Game_state.STATE_MM);
		// The flag is cleared at once, so returning to this scene later skips the splash and only
		// starts the menu music.
		if (Game_state.getInst ().firstLaunch) {
			Game_state.getInst ().firstLaunch = false;
			Game_state.getInst().GoogleSignIn();
			timeSplash = Time.time; 
			isLoadSaveComplete = false;
			// The state is set to splash after the load request, and Update then polls it until
			// the callback sets isLoadSaveComplete.
			SaveData.getInst ().LoadSavedGame (doEnterSplash);
			Game_state.getInst ().setState (Game_state.STATE_SPLASH);
			Splash.gameObject.SetActive (true);
		} else {
			Game_state.getInst ().sound.BGM_Play ("sounds/music/m_menu");
		}
	}
	
	// Update is called once per frame
	void Update () {
	
		if(Game_state.getInst ().getState() == Game_state.STATE_SPLASH)
		{
			// Both conditions must hold. A load finishing at 1s still shows the splash until 3s,
			// and a load finishing at 5s holds it until 5s.
			if(Time.time - timeSplash >= 3 && isLoadSaveComplete)
			{
				Splash.gameObject.SetActive(false);
				Game_state.getInst().setState(Game_state.STATE_MM);

				// doEnterSplash resets loginTimes to 0 when it shows the rate prompt, so in that
				// session no interstitial appears unless the game was already rated.
				if(SaveData.getInst().CurrentSave.loginTimes > 1 || SaveData.getInst().CurrentSave.hasRateGame)
				{
					if (Game_state.getInst().adsHandler.IsInterstitialLoaded())
					{
						Game_state.getInst().adsHandler.ShowInterstitial();
					}
				}
				Game_state.getInst ().sound.BGM_Play ("sounds/music/m_menu");
			}
		}
		else
		{
			if (Input.GetKeyDown(KeyCode.Escape)) 
			{
				// While a dialog is open, Escape acts as its No button instead of navigating.
				if(!Dialog.gameObject.activeSelf)
				{
					// Back is ignored on the leaderboard and profile states. Any state not listed also does nothing.
					switch(Game_state.getInst().getState())
					{
					case Game_state.STATE_MM:
						quitGame();
						break;

					case Game_state.STATE_SETTING:
						Settings.GetComponent<Option>().closeOption();	
						break;
					
					case Game_state.STATE_SHOP:
						Shop.GetComponent<SHOP_MENU>().SHOP_close();
						break;
					
					case Game_state.STATE_PROFILE:
						break;
					
					case Game_state.STATE_LEADERBOARD:
						break;

					case Game_state.STATE_AUDIOSETTING:
					case Game_state.STATE_HELP:
					case Game_state.STATE_CREDIT:
						Settings.GetComponent<Option>().closeOtherOption();
						break;
					};
				}
				else
				{
					Dialog.GetComponent<Dialog>().doNoClicked();
				}
			}
		}
	}

	/// <summary>
	/// This is the rate dialog's confirm callback. Setting hasRateGame stops all later prompts and
	/// login counting, and the save is written at once.
	/// </summary>
	void doRateGame()
	{
		TapjoyUnity.Tapjoy.TrackEvent("UI", "rate_game", 1);
		SaveData.getInst().CurrentSave.hasRateGame = true;
		SaveData.getInst().SaveGame(SaveData.getInst().CurrentSave);
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.app");
	}

	void doEnterSplash()
	{
		Game_state.getInst ().isMusicOn = SaveData.getInst ().CurrentSave.isMusicOn;
		Game_state.getInst ().isSFXOn = SaveData.getInst ().CurrentSave.isSFXOn;
		isLoadSaveComplete = true;

		// Once the game is rated, loginTimes is neither incremented nor saved again.
		if(SaveData.getInst().CurrentSave.hasRateGame)
			return;

		SaveData.getInst().CurrentSave.loginTimes ++;
		// Example: the first prompt comes at loginTimes 3 while everShowRateGame is false. The
		// count then resets to 0, and later prompts come every 10 counted logins.
		if( (SaveData.getInst().CurrentSave.loginTimes % 3 == 0 && !SaveData.getInst().CurrentSave.everShowRateGame) ||
		   (SaveData.getInst().CurrentSave.loginTimes % 10 == 0 && SaveData.getInst().CurrentSave.everShowRateGame) )
		{
			SaveData.getInst().CurrentSave.loginTimes = 0;
			SaveData.getInst().CurrentSave.everShowRateGame = true;
			TapjoyUnity.Tapjoy.TrackEvent("UI", "rate_game_show", 1);
			Dialog.GetComponent<Dialog>().initDialog(TEXT.RATEGAME, doRateGame, null, null);
		}
		// Saving on each unrated launch keeps the incremented count for the next session.
		SaveData.getInst().SaveGame(SaveData.getInst().CurrentSave);
	}
	
	public void Play_Game()
	{
		TapjoyUnity.Tapjoy.TrackEvent("UI", "play_click", 1);
		Game_state.getInst ().sound.eventPlay ("sounds/sfx/sfx_click");
		canvasHandler.GetComponent<CanvasHandler> ().playgame ();
	}
	
	public void openSettings()
	{
		Game_state.getInst ().sound.eventPlay ("sounds/sfx/sfx_click");
		Settings.gameObject.SetActive (true);
		Game_state.getInst ().setState (Game_state.STATE_SETTING);
	}	
	
	public void openShop()
	{
		Shop.gameObject.GetComponent<SHOP_MENU> ().SHOP_open ();
		// The shop state lets Escape route to SHOP_close.
		Game_state.getInst ().setState (Game_state.STATE_SHOP);
	}
	
	public void openRank()
	{
		TapjoyUnity.Tapjoy.TrackEvent("UI", "leaderboard_click", 1);
		Game_state.getInst ().sound.eventPlay ("sounds/sfx/sfx_click");
		// If the user is not signed in, authentication runs first and the leaderboard opens only
		// in the success callback. A failure does nothing.
		if (!Social.localUser.authenticated) {
			Social.localUser.Authenticate ((bool success) => {
				if (success) {
					GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_PLACEHOLDER");
				} else {
				}
			});    
			return;
		}
		else
		{
			GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_PLACEHOLDER");
		}
	}
	
	public void openAchievement()
	{
		TapjoyUnity.Tapjoy.TrackEvent("UI", "achievement_click", 1);
		Game_state.getInst ().sound.eventPlay ("sounds/sfx/sfx_click");
		// This uses the same sign-in-first pattern as openRank.
		if (!Social.localUser.authenticated) {
			Social.localUser.Authenticate ((bool success) => {
				if (success) {
					Social.ShowAchievementsUI ();
				} else {
				}
			});    
			return;
		}
		else
		{
			Social.ShowAchievementsUI();
		}
	}
	
	/// <summary>
	/// Quitting goes through a confirmation dialog, and doQuit runs only when it is confirmed.
	/// Escape on the main menu also calls this.
	/// </summary>
	public void quitGame()
	{
		Game_state.getInst ().sound.eventPlay ("sounds/sfx/sfx_click");
		Dialog.GetComponent<Dialog>().initDialog(TEXT.QUITGAME,doQuit,null,null);
	}

	void doQuit()
	{
		Application.Quit();
	}

	public void doGoToFacebook()
	{
		TapjoyUnity.Tapjoy.TrackEvent("UI", "open_facebook", 1);
		Game_state.getInst ().sound.eventPlay ("sounds/sfx/sfx_click");
		Application.OpenURL("https://www.facebook.com/examplegamestudio/");
	}

	public void doGoToTwitter()
	{
		TapjoyUnity.Tapjoy.TrackEvent("UI", "open_twitter", 1);
		Game_state.getInst ().sound.eventPlay ("sounds/sfx/sfx_click");
		Application.OpenURL("https://twitter.com/examplegamestudio");
	}

	/// <summary>
	/// The tutorial flag is saved before starting play through the same CanvasHandler path as
	/// Play_Game.
	/// </summary>
	public void Tutorial(){
		SaveData.getInst ().CurrentSave.Tutorial_on = true;
		SaveData.getInst ().SaveGame (SaveData.getInst ().CurrentSave);
		Game_state.getInst ().sound.eventPlay ("sounds/sfx/sfx_click");
		canvasHandler.GetComponent<CanvasHandler> ().playgame ();
	}

	void AdjustScreen()
	{
		// aspect is width divided by height, so portrait screens give values below 1.
		float whRatio = Camera.main.aspect;

		// The bands are checked from widest to narrowest. A ratio of 0.6 gets 1.06, and 0.5625
		// matches no band, so the scale is left unchanged.
		if (whRatio >= 0.75)
		{
			//3:4; width:height
			canvas.localScale = new Vector2(1.325f, 1f);
		}
		else if (whRatio  > 0.66)
		{
			canvas.localScale = new Vector2(1.177f, 1f);			
		} 
		else if (whRatio  > 0.62)
		{
			canvas.localScale = new Vector2(1.11f, 1f);			
		} 
		else if (whRatio  > 0.59)
		{
			canvas.localScale = new Vector2(1.06f, 1f);			
		} 
		else if (whRatio  > 0.57)
		{
			canvas.localScale = new Vector2(1.04f, 1f);
		} 

	}

}
