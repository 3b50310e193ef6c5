// Stand-in for NGUI's UISlider (NGUI 3.x UI toolkit, not available here): a progress bar the player can drag,
// or step with the arrow keys while it is selected.
using UnityEngine;

public class UISlider : UIProgressBar
{
	protected void OnKey(KeyCode key)
	{
		if (!enabled) return;
		float step = numberOfSteps > 1 ? 1f / (numberOfSteps - 1) : 0.125f;
		if (key == KeyCode.LeftArrow || key == KeyCode.DownArrow) value -= step;
		else if (key == KeyCode.RightArrow || key == KeyCode.UpArrow) value += step;
	}
}
