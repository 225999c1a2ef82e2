/*
 * Makes its object fall at 300 units per second until y reaches -850, then sets the animator's
 * onOpen flag. setQTE starts the controller's QTE, and destroy removes the object.
 */
using UnityEngine;

public class qte_bonus : MonoBehaviour {
	private Animator on_Ground;
	// Use this for initialization
	void Start () {
		on_Ground = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
		if (transform.position.y > -850) {
			transform.position = new Vector3(0, transform.position.y - 300 * Time.deltaTime, 0);
		}
		else {
			on_Ground.SetBool("onOpen", true);
		}
	}

	public void setQTE() {
		GameObject.FindGameObjectWithTag("GameControl").GetComponent<GAME>().Active_QTE();
	}

	public void destroy() {
		Destroy(this.gameObject);
	}
}
