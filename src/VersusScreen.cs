/*
 * Runs the versus and loading screen before a match. SetPlay stores the action that starts
 * loading, since both the play button and StartLoading invoke it directly. PrepareAnimation fills
 * in portraits, names and player info, hides the orbs, progress bar and play button and resets the
 * slide tweens. After a delay of 1000, StartAnimation fades the background in, grows the orb and
 * slides both portraits in. After 2000 more, StartLoading fades in the progress bar and calls the
 * stored action when its move tween ends.
 */
using System;
using System.Linq;
using UnityEngine;

public class VersusScreen : UnityEngine.MonoBehaviour {

    public GameObject LoadingOrb;
    public GameObject LoadingOrbRound;
    public GameObject PlayButton;

    public UISlider LoadingProgress;

    public UITexture Background;

    public UITexture LeftUnit;
    public UITexture RightUnit;

    public TweenPosition LeftUnitTween;
    public TweenPosition RightUnitTween;

    public UILabel LeftPersName;
    public UILabel RightPersName;

    public FriendSmallButton LeftPlayer;
    public FriendSmallButton RightPlayer;
    private Action startLoadingAction;

    private void Awake()
    {
        // Raising every child panel's depth by 50000 makes the screen draw over the rest of the
        // UI.
        foreach (var panel in GetComponentsInChildren<UIPanel>())
        {
            panel.depth += 50000;
        }
    }

    private void SetMonsterKinds()
    {
        MonsterKind leftPers = Session.GetMyMonsterKind();
        MonsterKind rightPers = Session.GetEnemyMonster();

        VersusImages.SetTextures(LeftUnit, RightUnit, ref leftPers, ref rightPers, VersusImageKind.Big);
        // Resizing runs after SetTextures has made both textures pixel-perfect.
        SetTextureSize(LeftUnit);
        SetTextureSize(RightUnit);

        // The names use the kinds after any partner swap, so the labels match the portraits shown.
        Utils.Localize(LeftPersName, leftPers.ToString());
        Utils.Localize(RightPersName, rightPers.ToString());

        LeftPlayer.SetFriendInfo(Session.IntegrationService.GetMyInfo(), leftPers);
        RightPlayer.SetFriendInfo(Session.IntegrationService.GetOpponentInfo(), rightPers);
    }

    private void SetTextureSize(UITexture texture)
    {
        // Scales to a height of 768 while keeping the aspect ratio; e.g. 512x1024 gives a ratio of
        // 0.75 and becomes 384x768.
        float ratio = 768f / texture.height;

        texture.width = (int)(texture.width * ratio);
        texture.height = (int)(texture.height * ratio);
    }

    public void StartAnimation()
    {
        NGUITools.SetActive(LoadingOrb, true);
        var scale = TweenScale.Begin(LoadingOrb.gameObject, 5, Vector3.one);
        scale.method = UITweener.Method.EaseOut;
        scale.from = Vector3.one * 0.7f;
        var c = TweenColor.Begin(Background.gameObject, 1, Color.white);
        c.from = new Color(0, 0, 0);

        LeftUnitTween.ResetToBeginning();
        RightUnitTween.ResetToBeginning();

        // Zeroing the factor after the reset makes the slide start exactly at from.
        LeftUnitTween.tweenFactor = 0;
        RightUnitTween.tweenFactor = 0;

        // Each portrait starts one texture width outward, left at negative x and right at
        // positive, and slides to its rest position.
        LeftUnitTween.from = new Vector3(-LeftUnit.width, 0, 0);
        RightUnitTween.from = new Vector3(RightUnit.width, 0, 0);

        LeftUnitTween.to = new Vector3(0, 0, 0);
        RightUnitTween.to = new Vector3(0, 0, 0);

        LeftUnitTween.PlayForward();
        RightUnitTween.PlayForward();
        // Only the right tween's finish callbacks are cleared.
        RightUnitTween.onFinished.Clear();

        Utils.SetTimeout(StartLoading, 2000);
    }

    public void StartLoading()
    {
        LoadingProgress.value = 0;
        // The round orb fades in over one second while the bar appears.
        TweenAlpha tweenOrbAlpha = TweenAlpha.Begin(LoadingOrbRound, 1, 1);
        tweenOrbAlpha.from = 0;
        NGUITools.SetActive(LoadingOrbRound, true);
        NGUITools.SetActive(LoadingProgress.gameObject, true);
        var duration = 0.5f;
        TweenAlpha tweenProgressAlpha = TweenAlpha.Begin(LoadingProgress.gameObject, duration, 1);
        tweenProgressAlpha.from = 0;

        Vector3 pos = LoadingProgress.transform.localPosition;
        var tweenPosition = TweenPosition.Begin(LoadingProgress.gameObject, duration, pos);
        // Over 0.5 seconds the bar rises 20 units into place while fading in.
        tweenPosition.from = new Vector3(pos.x, pos.y - 20f, pos.z);
        // Set replaces any earlier handler, so repeated StartLoading calls do not stack loading
        // actions.
        EventDelegate.Set(tweenPosition.onFinished, () =>
        {
            startLoadingAction();
        });
    }

    public void SetPlay(Action loadingstartAction)
    {
        this.startLoadingAction = loadingstartAction;
    }

    public void PrepareAnimation()
    {
        SetMonsterKinds();
        // The play button calls the same action but is set inactive just below.
        UIEventListener.Get(PlayButton).onClick = delegate
                                                      {
                                                          startLoadingAction();
                                                      };
        NGUITools.SetActive(LoadingOrb, false);
        NGUITools.SetActive(LoadingOrbRound, false);
        NGUITools.SetActive(LoadingProgress.gameObject, false);
        NGUITools.SetActive(PlayButton, false);
        Background.color = Color.black;
        // from is set before ResetToBeginning so the reset places the portraits at their start
        // offsets, using the widths from SetMonsterKinds.
        LeftUnitTween.from = new Vector3(-LeftUnit.width, 0, 0);
        RightUnitTween.from = new Vector3(RightUnit.width, 0, 0);
        LeftUnitTween.ResetToBeginning();
        RightUnitTween.ResetToBeginning();

        Utils.SetTimeout(StartAnimation, 1000);
    }
}
