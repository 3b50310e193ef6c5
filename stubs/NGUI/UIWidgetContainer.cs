// Stand-in for NGUI's UIWidgetContainer (NGUI 3.x UI toolkit, not available here): base of the controls.
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour
{
}
