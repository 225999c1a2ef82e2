/*
 * A falling power-up that shows an addition problem and holds its answer. It drops 100 units per
 * second, or 20 in slow motion, stops while the game is paused, and destroys itself below y =
 * -860.
 */
using UnityEngine;
using UnityEngine.UI;

public class Power_Up : MonoBehaviour {

	public Text POWER_SOAL;
	private int[] problem;
	private float pos_x, pos_y;

	void Start () {}
	
	void Update () {
		if (!GameObject.FindGameObjectWithTag ("GameControl").GetComponent<GAME> ()._paused) {	
			if (GameObject.FindGameObjectWithTag ("GameControl").GetComponent<GAME> ().isSlowMotion) {
				transform.position = new Vector3 (transform.position.x, transform.position.y - 20.0f * Time.deltaTime, 0);
			} else {
				transform.position = new Vector3 (transform.position.x, transform.position.y - 100.0f * Time.deltaTime, 0);
			}
			pos_y = transform.position.y;
		}

		// pos_y changes only while unpaused, so this check uses the last moving position.
		if(pos_y <= -860f){
			Object.Destroy(gameObject);
		}
	}
	public void set_PUSoal(int[] soal){
		problem = soal;
		// soal holds {a, b, answer}; get_answer returns index 2.
		POWER_SOAL.text = ""+problem[0] + " + "+problem[1]+" = ?";
	}
	public int get_answer(){
		return problem[2];
	}
}
