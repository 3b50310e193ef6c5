// Stand-in for NGUI's UIScrollView (NGUI 3.x UI toolkit, not available here): a draggable area with scroll bars.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical }

	public Movement movement = Movement.Horizontal;
	public float scrollWheelFactor = 0.25f;
	public UIProgressBar horizontalScrollBar;
	public UIProgressBar verticalScrollBar;

	/// <summary>Scrolls to the given 0..1 amounts; the scroll bars follow when asked to.</summary>
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		if (!updateScrollbars) return;
		if (horizontalScrollBar != null) horizontalScrollBar.value = x;
		if (verticalScrollBar != null) verticalScrollBar.value = y;
	}
}
