/*
 * Destroys its own GameObject when AnimationEnd is called.
 */
using UnityEngine;

public class Explosion : MonoBehaviour {

	public void AnimationEnd(){
		Destroy(gameObject);
	}

}
