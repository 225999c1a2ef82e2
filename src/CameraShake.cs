// Shakes the main camera for a while, then puts it back where it was.
using UnityEngine;

public class CameraShake : MonoBehaviour {

	private float timer;
	private float strength;
	private Vector3 restPos;

	public void PlayShake(float duration, float strength){
		if (timer <= 0f) {
			restPos = Camera.main.transform.position;
		}
		timer = duration;
		this.strength = strength;
	}

	void Update(){
		if (timer <= 0f) {
			return;
		}
		timer -= Time.deltaTime;
		Camera.main.transform.position = (timer > 0f) ? restPos + new Vector3(Random.Range(-strength, strength), Random.Range(-strength, strength), 0f) : restPos;
	}
}
