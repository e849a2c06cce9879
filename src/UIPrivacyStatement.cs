/*
 * Statement panel whose close method removes its own GameObject from the scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPrivacyStatement : MonoBehaviour {

	public UIPrivacyStatement(){
	}

	void Start(){
	}

	public void close(){
		Destroy( gameObject );
	}
}
