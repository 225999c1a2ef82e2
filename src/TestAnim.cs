using UnityEngine;
using TapjoyUnity;

public class TestAnim : MonoBehaviour {
	private Animator anim;
	// Use this for initialization

	void Start () {
		// This needs an Animator on the same GameObject.
		anim = GetComponent<Animator> ();
		// The bool is set once, at start, to trigger the "onDestroy" animator state.
		anim.SetBool ("onDestroy",true);
	}
	
	// Update is called once per frame
	void Update () {
			
	}
}
