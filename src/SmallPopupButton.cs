/*
 * A colored button of a small popup, made from a prefab loaded from Resources and added under the
 * popup panel. The constructor sets text, style and click action; SetParent must run before a
 * click, because the click handler closes the popup through the SmallPopup it stores.
 * SetButtonColor styles the label, background and UIButton tints for each ButtonType, and
 * Terminate destroys the instance immediately.
 */
using UnityEngine;
using System;

public class SmallPopupButton
{

    /// <summary>
    /// Red and Disabled also turn off the collider so clicks do not register; Removed hides the
    /// button.
    /// </summary>
    public enum ButtonType
    {
        Green,Red,Disabled,Blue,Removed
    }

    internal Transform smallPopupButton;
    internal SmallPopup smallPopup;
    private int index;
    private UILabel label;
    private UISprite back;
    internal ButtonType buttonType;

    /// <summary>
    /// Callers that leave out the text and type get "Close" and Blue.
    /// </summary>
    public SmallPopupButton(string text = "Close", ButtonType buttonType = ButtonType.Blue, Action action = null)
    {
        // The loaded prefab is replaced by the transform of its instantiated copy, so
        // smallPopupButton always refers to the instance.
        smallPopupButton = Resources.Load("ui/Popup/SmallPopupButton", typeof(Transform)) as Transform;
        smallPopupButton = NGUITools.AddChild(GuiBase.PopupPanelNoResize, smallPopupButton.gameObject).transform;
        this.buttonType = buttonType;
        SetAction(action);

        // The prefab must have children named ButtonLabel and ButtonBg.
        label = smallPopupButton.FindChild("ButtonLabel").GetComponent<UILabel>();
        back = smallPopupButton.FindChild("ButtonBg").GetComponent<UISprite>();
        label.text = text;

        SetButtonColor(buttonType, label, back, smallPopupButton);
    }


    /// <summary>
    /// Every call first reactivates the button and enables its collider, so restyling a Removed or
    /// Disabled button brings it back. Hover is twice the background color and pressed is half; an
    /// unknown type throws.
    /// </summary>
    internal static void SetButtonColor(ButtonType currentButtonType, UILabel uiLabel, UISprite uiBackground, Transform buttonTransform)
    {
        NGUITools.SetActive(buttonTransform.gameObject,true);
        buttonTransform.collider.enabled = true;

        switch (currentButtonType)
        {
            case ButtonType.Green:
                uiLabel.color = new Color(0.0f, 255f, 0.0f);
                uiBackground.color = new Color(0.11372549f, 0.33333333f, 0f);
                buttonTransform.GetComponent<UIButton>().defaultColor = uiBackground.color;
                buttonTransform.GetComponent<UIButton>().hover = uiBackground.color * 2;
                buttonTransform.GetComponent<UIButton>().pressed = uiBackground.color / 2;
                break;

            case ButtonType.Red:
                uiLabel.color = new Color(255f, 0, 0);
                uiBackground.color = new Color(0.40784313f, 0f, 0f);

                buttonTransform.GetComponent<UIButton>().defaultColor = uiBackground.color;
                buttonTransform.GetComponent<UIButton>().hover = uiBackground.color * 2;
                buttonTransform.GetComponent<UIButton>().pressed = uiBackground.color / 2;
                buttonTransform.GetComponent<UIButton>().disabledColor = uiBackground.color;
                buttonTransform.collider.enabled = false;
                break;


            case ButtonType.Blue:
                uiLabel.color = new Color(255f, 255f, 255f);
                uiBackground.color = new Color(0f, 0.72941178f, 1f);

                buttonTransform.GetComponent<UIButton>().defaultColor = uiBackground.color;
                buttonTransform.GetComponent<UIButton>().hover = uiBackground.color * 2;
                buttonTransform.GetComponent<UIButton>().pressed = uiBackground.color / 2;
                break;

            case ButtonType.Disabled:
                uiLabel.color = new Color(128f, 128f, 128f);
                uiBackground.color = new Color(0.32941176f, 0.32941176f, 0.32941176f);

                buttonTransform.GetComponent<UIButton>().defaultColor = uiBackground.color;
                buttonTransform.GetComponent<UIButton>().hover = uiBackground.color ;
                buttonTransform.GetComponent<UIButton>().pressed = uiBackground.color;
                buttonTransform.GetComponent<UIButton>().disabledColor = uiBackground.color;
                buttonTransform.collider.enabled = false;
                break;

            case ButtonType.Removed:
                NGUITools.SetActive(buttonTransform.gameObject, false);
                break;


            default:
                throw new ArgumentOutOfRangeException("currentButtonType");
        }
    }

    /// <summary>
    /// Replaces any earlier click handler; the popup is closed before the action runs, and a null
    /// action only closes it.
    /// </summary>
    internal void SetAction(Action action)
    {
        UIEventListener.Get(smallPopupButton.gameObject).onClick = go =>
        {
            ClosePopup();
            if (action != null)
            {
                action();
            }
        };
    }

    private void ClosePopup()
    {
        smallPopup.Close();
    }

    /// <summary>
    /// Buttons are laid out leftward: x = -(buttonSize + 6) × index - 107 and y = -52, so with
    /// buttonSize 100 index 1 sits at x = -213.
    /// </summary>
    internal void SetParent(Transform parent, int i, SmallPopup smallPopupParent)
    {
        index = i;
        smallPopup = smallPopupParent;
        smallPopupButton.parent = parent;
        smallPopupButton.localPosition = new Vector2(-(smallPopupParent.buttonSize + 6) * index - 107, -52);
    }

    /// <summary>
    /// The GameObject is destroyed immediately rather than at the end of the frame.
    /// </summary>
    public void Terminate()
    {
        NGUITools.DestroyImmediate(smallPopupButton.gameObject);
    }
}
