/*
 * Forwards set_QTE to the GAME component on gamecontrol and hides its own object on destroy.
 */
using UnityEngine;

public class QTE_controller : MonoBehaviour {

	public Transform gamecontrol;

	void Start () {}
	
	void Update () {}

	public void set_QTE(){
		gamecontrol.GetComponent<GAME>().QTE_on();
	}
	public void destroy(){
		this.gameObject.SetActive (false);
	}
}
