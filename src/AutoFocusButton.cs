/*
 * Pulses the host object's scale toward 1.1 and, when the global bot flag is set, clicks it
 * automatically once a short tween ends. Update polls GlobalSetup.bot each frame and restarts the
 * animation on every change; RemoveAutofocus clears the alive flag before destroying the tween and
 * the component, so a pending finish callback fires no click.
 */
using UnityEngine;



public class AutoFocusButton : MonoBehaviour
{
    private bool currentBot;
    private GameObject autoFocusButton;
    private bool alive;
    private TweenScale tweenScale;

    void Start()
    {
        autoFocusButton = gameObject;
        currentBot = GlobalSetup.bot;
        StartAnimation();
    }

    void Update()
    {
        if (currentBot != GlobalSetup.bot)
        {
            currentBot = GlobalSetup.bot;
            Debug.Log("Bot setting changed to: " + currentBot + " for " + autoFocusButton.name);
            StartAnimation();
        }
    }

    /// <summary>
    /// Human mode waits 5 s, then ping-pongs a 1 s bounce; bot mode waits 0.5 s and plays a single
    /// 0.5 s bounce.
    /// </summary>
    void StartAnimation()
    {
        alive = true;
        float delay = 5;
        float time = 1;
        UITweener.Style style = UITweener.Style.PingPong;
        if (GlobalSetup.bot)
        {
            delay = 0.5f;
            time = 0.5f;
            style = UITweener.Style.Once;
        }
        tweenScale =  TweenScale.Begin(autoFocusButton, time, Vector3.one * 1.1f);
        tweenScale.method = UITweener.Method.BounceOut;
        tweenScale.style = style;
        tweenScale.delay = delay;
        if (GlobalSetup.bot)
        {
            // Bot mode only: the finish handler fires both the UIButton and the UIEventListener
            // click routes, whichever the object carries.
            EventDelegate.Set(tweenScale.onFinished, () =>
                {
                    if (alive)
                    {
                        UIButton uiButton = autoFocusButton.GetComponent<UIButton>();
                        if (uiButton != null)
                        {
                            EventDelegate.Execute(uiButton.onClick);
                        }
                        UIEventListener uiEventListener = autoFocusButton.GetComponent<UIEventListener>();
                        if (uiEventListener != null)
                        {
                            uiEventListener.onClick(autoFocusButton);
                        }
                    }

                }
                , true);
        }
    }

    internal void RemoveAutofocus()
    {
        alive = false;
        NGUITools.Destroy(tweenScale);
        NGUITools.Destroy(this);
    }

}
