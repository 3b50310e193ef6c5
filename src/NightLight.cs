/*
 * Component holding only a public fade color, gray by default.
 */
using UnityEngine;

class NightLight : MonoBehaviour 
{
	public UnityEngine.Color FadeColor = UnityEngine.Color.gray;
}
