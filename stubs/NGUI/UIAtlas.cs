// Stand-in for NGUI's UIAtlas (NGUI 3.x UI toolkit, not available here): the art is blank, so an atlas holds nothing.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
