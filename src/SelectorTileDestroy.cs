/*
 * Destroys the game object this component is attached to, on request.
 */
using UnityEngine;

public class SelectorTileDestroy : MonoBehaviour {

	public void Destroy(){
		Destroy (gameObject);
	}
}
