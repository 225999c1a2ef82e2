// Scene changes for the object tagged "CanvasHandler".
using UnityEngine;

public class CanvasHandler : MonoBehaviour {

	public void playgame(){
		Application.LoadLevel("Game");
	}

	public void backtoMainMenu(){
		Application.LoadLevel("Main_Menu");
	}
}
