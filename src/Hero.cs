/*
 * Walks the hero sideways toward a target x at 15 units per physics step and drives the Animator
 * "speed" value (1 right, -1 left, 0 idle) and the "isAttack" flag. setMove accepts targets only
 * at y 700 or below; pausing, attacking and returning to normal pin the target to the current x.
 */
using UnityEngine;

public class Hero : MonoBehaviour {

	private float posX;
	private float destX;
	private float posY;
	private Animator anim;

	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator> ();
		posX = destX = gameObject.transform.position.x;
		posY = gameObject.transform.position.y;
	}
	
	// Update is called once per frame
	void FixedUpdate () {

        // Logic Moving
        if (GameObject.FindGameObjectWithTag("GameControl").GetComponent<GAME>()._paused)
        {
            destX = posX;
            anim.SetInteger("speed", 0);
        }
        else if (posX < (destX - 10.0f))
        {
            posX += 15.0f;
            anim.SetInteger("speed", 1);
        }
        else if (posX > (destX + 10.0f))
        {
            posX -= 15.0f;
            anim.SetInteger("speed", -1);
        }
        else
        {
            destX = posX;
            anim.SetInteger("speed", 0);
        }

        gameObject.transform.position = new Vector2(posX, posY);
	
	}

	public void setMove(Vector3 destination) {
        if (destination.y <= 700) destX = destination.x;
	}

	public void setAttack() {
		destX = posX;
		anim.SetBool ("isAttack", true);
	}

	public void setNormal() {
		anim.SetBool ("isAttack", false);
		destX = posX;
	}

}
