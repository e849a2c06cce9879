/*
 * end destroys the parent object, and destroyMessage destroys this object itself.
 */
using UnityEngine;

public class DialogAnimator : MonoBehaviour {

	public void end(){
		Destroy (transform.parent.gameObject);
	}

	public void destroyMessage(){
		Destroy (this.gameObject);
	}
}
