// Stand-in for NGUI's UIRoot (NGUI 3.x UI toolkit, not available here): marks the top object of a UI.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
}
