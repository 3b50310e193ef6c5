// Stand-in for NGUI's UISlider (NGUI 3.x UI toolkit, not available here): a progress bar the player can drag.
public class UISlider : UIProgressBar
{
}
