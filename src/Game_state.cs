/*
 * Holds app-wide session state in one lazily created instance: a current state number, audio
 * flags, Google account details and the ads, Tapjoy and tracking helpers. getInst builds the
 * instance on its first call, and the constructor then initializes the store and fetches the
 * Sound_Engine from the object tagged "CanvasHandler", so that object must exist before the first
 * call. GoogleSignIn activates Play Games and, once authentication succeeds, records the email,
 * name and ID, passes them to tracking and asks SaveData to load the saved game.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;
using TapjoyUnity;
using Soomla.Store;

public class Game_state {

	public int ScreenState { get; set; }
	public int adsGameOverCount { get; set; }

    public bool isLoginGoogle { get; set; }
	public bool firstLaunch { get; set; }
    public bool isMusicOn { get; set; }
    public bool isSFXOn { get; set; }
    public string email { get; set; }
    public string userID { get; set; }
    public string userName { get; set; }
    public AdsHandler adsHandler { get; set; }
    public TapjoyHandler TJHandler { get; set; }
    public Tracking track { get; set; }

	public const int    SCREEN_MM = 0;
	public const int    SCREEN_GAME = 1;

	public const int 	STATE_SPLASH = 0,
						STATE_MM = 1,
						STATE_INGAME = 2,
						STATE_GAMEOVER = 3,
						STATE_LEADERBOARD = 4,
						STATE_SHOP = 5,
						STATE_PROFILE = 6,
                        STATE_PAUSE = 7,
                        STATE_SETTING = 8,
                        STATE_AUDIOSETTING = 9,
                        STATE_HELP = 10,
                        STATE_CREDIT = 11;
	/// <summary>
	/// Where these values overlap the STATE_ numbers they are equal (2, 3, 5 and 7 to 11), and 12
	/// and 13 go beyond them.
	/// </summary>
	public enum _GAME_STATE { GS_INGAME = 2, GS_GAMEOVER = 3, GS_SHOP = 5, GS_MAIN_PAUSE = 7, GS_SETTING_1 = 8, GS_SETTING_OTHER = 9, GS_SETTING_HELP = 10, GS_SETTING_CREDIT = 11, GS_MISSION = 12, GS_INGAME_PU = 13 }

	public static Game_state inst;
    public Sound_Engine sound;
	/// <summary>
	/// Starts at 0, which equals STATE_SPLASH.
	/// </summary>
	private int _state;

	public Game_state(){

        firstLaunch = true;
        isLoginGoogle = false;
        adsHandler = new AdsHandler();
        TJHandler = new TapjoyHandler();
        track = new Tracking();
		adsGameOverCount = 1;
        SoomlaStore.Initialize (new Soomla.Store.PlayStore.PlayStoreAssets ());
        sound = GameObject.FindGameObjectWithTag("CanvasHandler").GetComponent<Sound_Engine>();
  } 

	public static Game_state getInst(){
		if (inst == null) {
			inst = new Game_state ();
		}
		return inst;
	}

    public void GoogleSignIn(){
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
        .EnableSavedGames()
        .RequestEmail()
        .Build();
        // The configuration must be installed before Activate so that saved games and the email
        // request take effect.
        PlayGamesPlatform.InitializeInstance(config);

        Tapjoy.TrackEvent("UI", "google_start", 1);
        PlayGamesPlatform.Activate();

        // The callback runs later; on failure the account fields and isLoginGoogle keep whatever
        // values they had.
        Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    Tapjoy.TrackEvent("UI", "google_login_success", 1);
                    isLoginGoogle = true;
                    email = PlayGamesPlatform.Instance.GetUserEmail();
                    userName = Social.localUser.userName;
                    userID = PlayGamesPlatform.Instance.GetUserId();
                    track.track(userID, userName, email);
                    SaveData.getInst().LoadSavedGame(null);
                }
                else
                {
                    Tapjoy.TrackEvent("UI", "google_login_fail", 1);
                }

            });
    }

	public void setState(int state){
		_state = state;
	}

	public bool isState(int state){
		return _state == state;
	}

	public int getState(){
		return _state;
	}
}
