// Plays sound effects and the looping music from Resources, as the audio settings allow.
using UnityEngine;

public class Sound_Engine : MonoBehaviour {

	public AudioSource sfx;
	public AudioSource music;
	private string bgm;

	void Awake(){
		Game_state.getInst().sound = this;
	}

	public void eventPlay(string path){
		if (Game_state.getInst().isSFXOn) {
			sfx.PlayOneShot(Resources.Load<AudioClip>(path));
		}
	}

	public void comboPlay(int n){
		// Counts above 5 reuse the fifth clip: n = 8 plays sfx_combo_5.
		eventPlay("sounds/sfx/sfx_combo_" + Mathf.Min(n, 5));
	}

	public void BGM_Play(string path){
		// Asking for the track already playing does nothing rather than restart it; with music off
		// nothing new starts, though a track already playing is not stopped.
		if (!Game_state.getInst().isMusicOn || (music.isPlaying && bgm == path)) {
			return;
		}
		bgm = path;
		music.clip = Resources.Load<AudioClip>(path);
		music.loop = true;
		music.Play();
	}

	public void BGM_Pause(){
		music.Pause();
	}

	public void BGM_UnPause(){
		music.UnPause();
	}

	public void BGM_stop(){
		music.Stop();
	}
}
