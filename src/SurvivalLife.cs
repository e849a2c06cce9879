using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One heart of the lives bar; Full is the image whose fill shows how much of the life is left.
/// </summary>
public class SurvivalLife : MonoBehaviour {

	public Image Full;
}
