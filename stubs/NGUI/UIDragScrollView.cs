// Stand-in for NGUI's UIDragScrollView (NGUI 3.x UI toolkit, not available here): lets dragging this object scroll a view.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}
