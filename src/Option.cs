/*
 * Drives the options panel: the settings page, sub-pages for audio, help and credits, the Google
 * sign-in toggle and a customer-care link. Each open method plays a click, moves Game_state to the
 * matching state and swaps the settings page for its sub-page. closeOtherOption swaps back and
 * saves when leaving the audio page; closeOption hides everything and reactivates the settings
 * page, so the next open starts there. The audio toggles flip flags in Game_state and copy them
 * into the current save.
 */
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using TapjoyUnity;

public class Option : MonoBehaviour {
	public Transform setting;
	public Transform audioSetting;
	public Transform help;
	public Transform credit;
	
	public Text music_txt;
	public Text sfx_txt;
	
	public Text login_txt;

	void Start () {
		// The label is set from the social platform's sign-in state, while loginLogoutGoogle
		// decides from Game_state.isLoginGoogle.
		login_txt.text = Social.localUser.authenticated ? TEXT.LOGOUT : TEXT.LOGIN;
	}
	
	void Update () {

	}

	public void openCustCare () {
		Tapjoy.TrackEvent("UI","customer_care_click", 1);
		Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_click");
		// Builds the support page query string. The email is added only when signed in, and values
		// are URL-escaped so spaces or symbols in a device model do not break the query.
		string url = string.Empty;
		url += "?game=jetpackkraepelin";
		url += "&android=1";
		
		if(Social.localUser.authenticated) {
			url += "&email=" + System.Uri.EscapeDataString(Game_state.getInst().email);
		}
		url += "&deviceModel=" + System.Uri.EscapeDataString(SystemInfo.deviceModel);
		
		Application.OpenURL("https://studio.example/support.php" + url);
	}

	public void openAudioSettings () {
		Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_click");
		music_txt.text = "MUSIC : " + (Game_state.getInst().isMusicOn ? "ON" : "OFF");
		sfx_txt.text = "SFX : " + (Game_state.getInst().isSFXOn ? "ON" : "OFF");
		
		// The labels are refreshed from Game_state before the page is shown, so they match the
		// current flags.
		Game_state.getInst().setState(Game_state.STATE_AUDIOSETTING);
		setting.gameObject.SetActive(false);
		audioSetting.gameObject.SetActive(true);

	}

	public void openHelp () {
		Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_click");

		Game_state.getInst().setState(Game_state.STATE_HELP);
		help.GetComponent<Help>().init();
		setting.gameObject.SetActive(false);
		help.gameObject.SetActive(true);
	}

	public void openCredit () {
		Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_click");

		Game_state.getInst().setState(Game_state.STATE_CREDIT);
		setting.gameObject.SetActive(false);
		credit.gameObject.SetActive(true);
	}

	public void loginLogoutGoogle () {
		Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_click");

		if(!Game_state.getInst().isLoginGoogle) {
			// The callback runs later. On success the flag and label change; on success or
			// failure, the saved game is then loaded.
			Social.localUser.Authenticate((bool success) => {
				if(success) {
					Game_state.getInst().isLoginGoogle = true;
					login_txt.text = TEXT.LOGOUT;
				}

				SaveData.getInst().LoadSavedGame(null);				
			});
		}
		else {
			((PlayGamesPlatform)Social.Active).SignOut();
			// Signing out replaces the in-memory save with new local data.
			Game_state.getInst().isLoginGoogle = false;
			login_txt.text = TEXT.LOGIN;	            
			SaveData.getInst().createNewLocalData();
		}
	}

	public void closeOtherOption () {
		Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_cancel");
		Game_state.getInst().setState(Game_state.STATE_SETTING);
		setting.gameObject.SetActive(true);

		// The audio toggles only change CurrentSave, so leaving the audio page is where those
		// changes are saved.
		if(audioSetting.gameObject.activeSelf) {
			SaveData.getInst().SaveGame(SaveData.getInst().CurrentSave);
		}

		audioSetting.gameObject.SetActive(false);
		help.gameObject.SetActive(false);
		credit.gameObject.SetActive(false);
	}

	public void closeOption () {
		// On the main menu, closing the panel returns to the menu state.
		if(Game_state.getInst().ScreenState == Game_state.SCREEN_MM) {
			Game_state.getInst().setState(Game_state.STATE_MM);
		}

		Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_cancel");
		this.gameObject.SetActive(false);
		setting.gameObject.SetActive(true);
		audioSetting.gameObject.SetActive(false);
		help.gameObject.SetActive(false);
		credit.gameObject.SetActive(false);
	}
	
	public void setMusicOnOff () {
		Game_state.getInst().isMusicOn = !Game_state.getInst().isMusicOn;	
		SaveData.getInst().CurrentSave.isMusicOn = Game_state.getInst().isMusicOn;
		music_txt.text = "MUSIC : " + (Game_state.getInst().isMusicOn ? "ON" : "OFF");
		
		// Turning music on plays the menu track on the main menu screen and the action track on
		// any other screen.
		if(Game_state.getInst().isMusicOn) {

			if(Game_state.getInst().ScreenState == Game_state.SCREEN_MM) {
				Game_state.getInst().sound.BGM_Play("sounds/music/m_menu");
			}
			else {
				Game_state.getInst().sound.BGM_Play("sounds/music/m_action");
			}
		}
		else {
			Game_state.getInst().sound.BGM_stop();
		}
	}
	
	public void setSFXOnOff () {
		Game_state.getInst().isSFXOn = !Game_state.getInst().isSFXOn;
		SaveData.getInst().CurrentSave.isSFXOn = Game_state.getInst().isSFXOn;
		sfx_txt.text = "SFX : " + (Game_state.getInst().isSFXOn ? "ON" : "OFF");
		
		// The click plays after the flag is switched, so only turning sound effects on is heard;
		// turning them off is silent.
		if(Game_state.getInst().isSFXOn) {
			Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_click");
		}
	}
}
