/*
 * Drives cutscene presentation: AddCinematicLines slides in the bottom letterbox bar and skip
 * button, GetDialogPanel keeps one dialog cloud at a time, and the skip paths run time at 10x
 * behind a black camera fade. fastForward and fadeStarted record what a skip changed so
 * CancelFastForward can undo exactly that, and RemoveCinematicLines calls it before hiding
 * everything.
 */
using UnityEngine;

public class Cinematic : MonoBehaviour {
    public GameObject cinematicLineUpPanel;
    public GameObject cinematicLineDownPanel;
    public UISprite cinematicLineUpSprite;
    public UISprite cinematicLineDownSprite;
    public UIButton cinematicSkipButton;

    public GameObject dialogCloudPanel;
    public DialogCloudCinematic dialogCloudCinematicPrefab;
    private DialogCloudCinematic dialogPanel;

    internal bool cinematicEnabled;
    private float cameraH;
    private bool fadeStarted;
    private bool fastForward;

    private void Start() {
        UIEventListener.Get(cinematicSkipButton.gameObject).onClick = SkipCinematics;
        RemoveDialogPanel();
        ResizeLines();
    }

    private void OnDestroy() {
        // Cleared on destroy and disable so the next GetDialogPanel adds the lines again.
        cinematicEnabled = false;
    }

    private void OnDisable() {
        cinematicEnabled = false;
    }

    public void RemoveCinematicLines() {
        Debug.Log("Cinematic: remove cinematic lines");
        CancelFastForward();
        cinematicEnabled = false;
        NGUITools.SetActive(gameObject, false);
        BottomPanel.GetInstance().RemoveCinematicLines();
    }

    internal void ResizeLines() {
        // Without game logic there is no bottom panel to measure, so a height of 150 is used.
        if (The.gameLogic != null) {
            cameraH = BottomPanel.GetInstance().GetBottomPanelHeight();
        } else {
            cameraH = 150;
        }

        // Sized 4 and 2 UI units beyond the screen width and bottom panel height.
        cinematicLineDownSprite.width = (int)(GuiBase.screenWidth / GuiBase.resizeKoef + 4);
        cinematicLineDownSprite.height = (int)(cameraH / GuiBase.resizeKoef + 2);
    }

    private void RemoveDialogPanel() {
        if (dialogPanel != null) {
            dialogPanel.GetComponent<SimpleDialog>().Close();
        }
    }

    public void AddCinematicLines(bool instant) {
        Debug.Log("Cinematic: Adding cinematic lines");
        RemoveDialogPanel();

        cinematicEnabled = true;

        float speed = 0.05f;

        if (instant) {
            speed = 0.001f;
        }

        BottomPanel.GetInstance().AddCinematicLines(speed);

        TweenPosition tp = TweenPosition.Begin(cinematicSkipButton.gameObject, speed, new Vector2(GuiBase.ScreenWidthDiv2 / GuiBase.resizeKoef + 2, GuiBase.ScreenHeightDiv2 / GuiBase.resizeKoef + 2));
        // The skip button slides in from 62 units further along both axes.
        tp.from = new Vector2(GuiBase.ScreenWidthDiv2 / GuiBase.resizeKoef + 64, GuiBase.ScreenHeightDiv2 / GuiBase.resizeKoef + 64);
        NGUITools.SetActive(cinematicSkipButton.gameObject, true);

        // The bar starts one camera height below rest and eases up to zero.
        cinematicLineDownSprite.transform.localPosition = new Vector3(0, -cameraH);

        NGUITools.SetActive(gameObject, true);
        NGUITools.SetActive(cinematicLineDownPanel, true);

        TweenPosition.Begin(cinematicLineDownSprite.gameObject, speed, new Vector3(0, 0)).method = UITweener.Method.EaseOut;
        cinematicLineDownSprite.MarkAsChanged();
        // Each call widens the bar by one unit over the width ResizeLines set.
        cinematicLineDownSprite.width++;
    }

    public void SkipCinematics() {
        SkipCinematics(null);
    }

    public void SkipCinematics(GameObject go) {
        fadeStarted = true;
        // If the win is already triggered but the game has not ended, the level finishes as a win
        // at once, with no fade.
        if (The.gameLogic.PreWinCalled && !The.gameLogic.GameEnded) {
            FastForward();
            Session.FinishLevel(FinishState.Win, false);
        } else {
            // Otherwise, after the two-second black fade, time goes to 10x and the current dialog
            // session is skipped.
            CameraFade.StartAlphaFade(Color.black, false, 2.0f, 0, () => {
                FastForward();
                Dialogs.SkipCurrentSession();
            });
        }
    }

    public void SkipCinematicsWithTimeout(int unskipAfter, float delay = 0) {
        // Sets fadeStarted so the CancelFastForward run after unskipAfter reverses the fade.
        fadeStarted = true;
        CameraFade.StartAlphaFade(Color.black, false, 2.0f, delay, () => {
            FastForward();
            Utils.SetTimeout(() => { CancelFastForward(); }, unskipAfter);
        });
    }

    private void FastForward() {
        fastForward = true;
        SdUtils.SetTimeScale(10f, true);
    }

    internal void CancelFastForward(bool instant = false) {
        // Restores 1x only if FastForward raised it and reverses the fade only if a skip started
        // one; both flags are cleared, so a second call does nothing.
        if (fastForward) {
            SdUtils.SetTimeScale(1f, true);
            fastForward = false;
        }
        if (fadeStarted) {
            if (instant) {
                CameraFade.StartAlphaFade(Color.black, true, 0, 0, Dialogs.SkipCurrentSession);
            } else {
                CameraFade.StartAlphaFade(Color.black, true, 2.0f, 0, Dialogs.SkipCurrentSession);
            }
            fadeStarted = false;
        }
    }

    public DialogCloudCinematic GetDialogPanel() {
        if (!cinematicEnabled) {
            AddCinematicLines(false);
        }
        RemoveDialogPanel();

        dialogPanel = NGUITools.AddChild(dialogCloudPanel, dialogCloudCinematicPrefab.gameObject).GetComponent<DialogCloudCinematic>();
        // The new cloud starts fully transparent.
        dialogPanel.GetComponent<UIPanel>().alpha = 0;
        return dialogPanel;
    }
}
