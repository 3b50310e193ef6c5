/*
 * Switches a menu icon between blue (normal) and white (active). Each switch destroys any
 * TweenColor on the icon so no tween keeps changing its color, and sets the button's defaultColor
 * so the button returns to the new color.
 */
using UnityEngine;

public class TopMenuButton : MonoBehaviour {

  public UIButton IconColor;


  internal Color32 disabledColor = new Color(0, 0, 0, 0.3f);
  internal Color32 blueColor = NGUIText.ParseColor("56d1ff", 0);

  public void NormalDesign()
  {
    TweenColor tween = IconColor.tweenTarget.GetComponent<TweenColor>();
    if (tween != null)
    {
      tween.enabled = false;
      NGUITools.Destroy(tween);
    }

    IconColor.tweenTarget.GetComponent<UISprite>().color = blueColor;
    IconColor.defaultColor = blueColor;
  }

  public void ActiveDesign()
  {
    TweenColor tween = IconColor.tweenTarget.GetComponent<TweenColor>();
    if (tween != null)
    {
      tween.enabled = false;
      NGUITools.Destroy(tween);
    }
    
    IconColor.tweenTarget.GetComponent<UISprite>().color = Color.white;
    IconColor.defaultColor = Color.white;
  }

}
