using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// The start-up logo; it fades out once the main menu is ready.
/// </summary>
public class Logo : MonoBehaviour {

	public Image LogoImage;
	public float FadeTime = 0.5f;

	public void FadeOut () {
		StartCoroutine (Fade ());
	}

	IEnumerator Fade () {
		for (float t = 0; t < FadeTime; t += Time.deltaTime) {
			Color c = LogoImage.color;
			c.a = 1 - t / FadeTime;
			LogoImage.color = c;
			yield return null;
		}
		gameObject.SetActive (false);
	}
}
