// Stand-in for NGUI's UIDrawCall (NGUI 3.x UI toolkit, not available here): only its clipping modes are used.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping { None }
}
