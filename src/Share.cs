using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.IO;
using System;
using TapjoyUnity;

public class Share : MonoBehaviour {

	void Update () {
	
	}

	public IEnumerator ShareScreenshot()
	{
		// ReadPixels only captures the finished frame after rendering completes, so the capture
		// must wait until the end of the frame.
		yield return new WaitForEndOfFrame();
		
		//Create a Texture2D with the size of the rendered image on the screen.
		Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
		//Save the rendered image to the texture.
		screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		screenTexture.Apply();
		
		// The PNG is written under a timestamped name, one file per second, so repeated shares
		// within the same second overwrite each other.
		byte[] dataToSave = screenTexture.EncodeToPNG();
		Destroy(screenTexture);
		
		string destination = Path.Combine(Application.persistentDataPath, System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
		File.WriteAllBytes(destination, dataToSave);
		
		// The shared stream points at the timestamped file written above, which is complete
		// before the intent is sent.
		Application.CaptureScreenshot("score.png");
		
		// The intent is built through Android Java calls, so it is skipped in the Editor, where no
		// Android activity exists.
		if ( !Application.isEditor)
		{
			//create new intent
			AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
			
			AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
			AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);
			
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "Defeat my score and prove your skill. Download app in https://play.google.com/store/apps/details?id=com.dorrivio.jetpackkraepelin.android");
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
			intentObject.Call<AndroidJavaObject> ("setType", "image/png");
			
			//get the current activity for the application
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			
			//start the activity by sending the intent data
			AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share Your Score to Friend");
			currentActivity.Call ("startActivity", jChooser);
		}

		// This runs in the Editor as well, after the share sheet is launched on device.
		transform.GetComponent<GUITexture>().enabled = true;
	}

	/// <summary>
	/// Button handler that plays the click sound, records the share event and starts the capture
	/// coroutine.
	/// </summary>
	public void Srahe(){
		Game_state.getInst ().sound.eventPlay ("sounds/sfx/sfx_click");
		Tapjoy.TrackEvent ("GAME", "share_click", 1);
		StartCoroutine (ShareScreenshot());
	}
}
