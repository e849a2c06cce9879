/*
 * Exposes the most recently awakened component through the static instance field.
 */
using UnityEngine;

public class DebugButtons : MonoBehaviour {
	public static DebugButtons instance;

	void Awake(){
		instance = this;
	}

}
