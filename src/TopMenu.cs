/*
 * Highlights the top menu button for the current panel. ActivateMenu resets all five buttons to
 * normal, shows either Play or Levels, then highlights the button for the panel type and slides
 * the lamp marker to it. onEscape reads the stored panel type to decide what Escape does.
 */
using UnityEngine;

public class TopMenu : MonoBehaviour {

  public TopMenuButton WeaponsButton;
  public TopMenuButton BuildingsButton;
  public TopMenuButton LevelsButton;
  public TopMenuButton PlayButton;
  public TopMenuButton SkillsButton;
  public GameObject TopMenuButonLamp;

  public UIButton SettingTop;
  public UILabel freeSkillPoints;
  
  private WindowPanelUnlock.PanelType currentPanelType;

  void VisuallyDisableAllbuttons()
  {
    WeaponsButton.NormalDesign();
    BuildingsButton.NormalDesign();
    LevelsButton.NormalDesign();
    PlayButton.NormalDesign();
    SkillsButton.NormalDesign();
  }

	void Start () 
  {
	}

  public void VisuallyActivateMenu(TopMenuButton button)
  {
    button.ActiveDesign();

    // The lamp keeps its x and z and only moves in y to the button's height, with a 0.3-second
    // ease-out tween.
    Vector3 lampPosition = TopMenuButonLamp.transform.localPosition;
    lampPosition.y = button.transform.localPosition.y;
    TweenPosition tp = TweenPosition.Begin(TopMenuButonLamp, 0.3f, lampPosition);
    tp.method = UITweener.Method.EaseOut;
  }

  void MinimizePanel()
  {
  }

  void MaximizePanel()
  {
  }

  public void ActivateMenu(WindowPanelUnlock.PanelType newPanelType)
  {
    currentPanelType = newPanelType;
    VisuallyDisableAllbuttons();

    if (newPanelType == WindowPanelUnlock.PanelType.Levels)
    {
      MinimizePanel();
    }
    else
    {
      MaximizePanel();
    }

    // On the Levels panel, Play is shown instead of Levels; on any other panel, Levels is shown
    // instead of Play.
    if (newPanelType == WindowPanelUnlock.PanelType.Levels)
    {
      NGUITools.SetActive(PlayButton.gameObject, true);
      NGUITools.SetActive(LevelsButton.gameObject, false);
    }
    else
    {
      NGUITools.SetActive(PlayButton.gameObject, false);
      NGUITools.SetActive(LevelsButton.gameObject, true);

    }

    // Each listed panel type highlights one button; any other type leaves all buttons in normal
    // design.
    if (newPanelType == WindowPanelUnlock.PanelType.Spells)
    {
      VisuallyActivateMenu(WeaponsButton);
      return;
    }

    if (newPanelType == WindowPanelUnlock.PanelType.Build )
    {
      VisuallyActivateMenu(BuildingsButton);
      return;
    }

    if (newPanelType == WindowPanelUnlock.PanelType.Levels)
    {
      VisuallyActivateMenu(PlayButton);
      return;
    }

    if (newPanelType == WindowPanelUnlock.PanelType.Skills)
    {
      VisuallyActivateMenu(SkillsButton);
      return;
    }
  }

  public void HideBackToWorld()
  {
  }

  public void ShowBackToWorld()
  {
  }

  public void onEscape()
  {
    // Escape from any panel but Levels acts like a click on Levels; on Levels it fires the
    // settings button.
    if (currentPanelType != WindowPanelUnlock.PanelType.Levels)
    {
      EventDelegate.Execute (LevelsButton.GetComponent<UIButton> ().onClick);
      return;
    }
    EventDelegate.Execute (SettingTop.onClick);
  }
	
}
