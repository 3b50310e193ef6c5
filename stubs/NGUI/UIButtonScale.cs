// Stand-in for NGUI's UIButtonScale (NGUI 3.x UI toolkit, not available here): src only switches it
// on and off, and the hover/press scaling it does has no effect without a pointer.
using UnityEngine;

public class UIButtonScale : MonoBehaviour
{
}
