// Stand-in for NGUI's UIRect (NGUI 3.x UI toolkit, not available here): base of widgets and panels.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}
