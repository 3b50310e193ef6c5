/*
 * Abstract base for scripted comic sequences: a subclass implements StartLevelComix and chains the
 * ShowPage, ShowFrame, ShowBubble and WaitForPage coroutines, and Finish fades the last page out
 * and calls the callback given to StartComix. Awake hides the registered frames, panels and
 * balloons and all pages, and makes each page a full-screen tap target that calls SkipComixStep.
 * The coroutines share tweenPos, tweenAlpha and waitingTime: each step stores its latest tweens
 * and spins until they are disabled and no wait is pending, while SkipComixStep shortens those
 * tweens and clears the wait.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class Comix : MonoBehaviour {
    internal int activePage = -1;
    public List<GameObject> comixPages;
    public UIWidget[] comixFrames;
    public List<UIPanel> comixFramesPanels;
    public List<GameObject> dialogBaloons;

    private bool lastPage = false;
    private bool finished;
    private TweenPosition tweenPos;
    private bool waitingTime;
    private TweenAlpha tweenAlpha;

    protected abstract void StartLevelComix();

    private static EventDelegate.Callback rv;

    private Action onFinish;
    private const int DialogOffsetZ = -30;

    void Awake() {
        lastPage = false;
        foreach (var dialogBaloon in dialogBaloons) {
            if (dialogBaloon != null) {
                RegisterBaloon(dialogBaloon);
            }
        }
        foreach (var comixFrame in comixFrames) {
            if (comixFrame != null) {
                comixFrame.enabled = false;
            }
        }
        foreach (var comixFrame in comixFramesPanels)
            if (comixFrame != null) {
                RegisterFramePanel(comixFrame);
            }
        foreach (GameObject ga in comixPages)
            RegisterPage(ga);

        GuiBase.onLanguageChange += UpdateLanguage;
    }

    void OnDestroy() {
        GuiBase.onLanguageChange -= UpdateLanguage;
    }

    public void UpdateLanguage() {
        // A language change finishes any typing balloon at once.
        CancelTypewriter();
    }

    /// <summary>
    /// Frame panels start disabled; ShowFrame enables them.
    /// </summary>
    static void RegisterFramePanel(UIPanel comixFrame) {
        comixFrame.enabled = false;
    }

    static void RegisterBaloon(GameObject dialogBaloon) {
        // Each registered balloon is moved by -30 on z and starts hidden with its panel disabled
        // until ShowBubble turns it on.
        dialogBaloon.transform.localPosition += new Vector3(0, 0, DialogOffsetZ);
        dialogBaloon.GetComponent<UIPanel>().enabled = false;
        NGUITools.SetActive(dialogBaloon, false);
    }

    protected void RegisterPage(GameObject comixPage) {
        var collider = comixPage.AddComponent<BoxCollider>();
        // Twice the screen size so a press anywhere on screen hits the page.
        collider.size = new Vector3(GuiBase.screenWidth, GuiBase.screenHeight) * 2;

        UIEventListener.Get(comixPage.gameObject).onPress = (go, isPressed) => {
            // Acts on release, so one tap is one skip step.
            if ( !isPressed) {
                SkipComixStep();
            }
        };
        NGUITools.SetActive(comixPage, false);
    }

    /// <summary>
    /// The prefab needs a UIPanel on its root and a ComixPage whose Baloon is set; page, panel and
    /// balloon are appended to their lists together, while the comixFrames array is not extended.
    /// </summary>
    public void AddPage(ComixPage comixPagePrefab) {
        var go = Instantiate(comixPagePrefab.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
        go.transform.parent = transform;
        go.transform.localScale = Vector3.one;
        comixPages.Add(go);
        RegisterPage(go);
        var comixFrame = go.GetComponent<UIPanel>();
        comixFramesPanels.Add(comixFrame);
        RegisterFramePanel(comixFrame);
        var dialogBaloon = go.GetComponent<ComixPage>().Baloon;
        dialogBaloons.Add(dialogBaloon);
        RegisterBaloon(dialogBaloon);
    }

    void Start() {
        transform.localScale = new Vector3(0.5f, 0.5f, 1);
    }

    public void StartComix(Action newOnFinish) {
        // Stored before the subclass sequence starts so Finish can call it.
        onFinish = newOnFinish;
        StartLevelComix();
    }

    internal virtual void SkipComixStep() {
        // While a balloon is typing, a tap only completes its text.
        if (currentTypewriter != null) {
            CancelTypewriter();
            return;
        }
        if (tweenPos != null && tweenPos.enabled) {
            // Restarting a running tween with no delay and a 0.001 duration makes it reach its end
            // almost at once; ShowFrame and ShowBubble see that short duration and start no
            // after-delay.
            tweenPos.delay = 0;
            tweenPos.ResetToBeginning();
            tweenPos.duration = 0.001f;
        }
        if (tweenAlpha != null && tweenAlpha.enabled) {
            tweenAlpha.delay = 0;
            tweenAlpha.ResetToBeginning();
            tweenAlpha.duration = 0.001f;
        }
        waitingTime = false;
        // Stopping by name works because WaitForPage starts this coroutine by name.
        StopCoroutine("DisableWaitForPage");
        // On the last page a tap ends the whole comic.
        if (lastPage) {
            Finish();
        }
    }

    public void Finish() {
        StartCoroutine(FinishCoroutine());
    }

    private IEnumerator FinishCoroutine() {
        // Runs once; later Finish calls do nothing.
        if ( !finished) {
            finished = true;

            // Fades the current page out in place, alpha only with no slide, and sets activePage
            // to -1.
            yield return StartCoroutine(ShowPage(-1, 0.6f, true));

            if (onFinish != null) {
                onFinish();
            }
            // Ends any subclass sequence still running so nothing appears after the callback.
            StopAllCoroutines();
        }
    }

    protected IEnumerator WaitForPage(float timeToWait, string waitName = "") {
        waitingTime = true;
        StartCoroutine("DisableWaitForPage", timeToWait);
        // Ends when DisableWaitForPage runs out or SkipComixStep clears waitingTime.
        while (waitingTime) {
            yield return null;
        }
    }

    private IEnumerator DisableWaitForPage(float timeToWait) {
        yield return new WaitForSeconds(timeToWait);
        waitingTime = false;
    }

    protected IEnumerator ShowPage(int pageNr, float animTime = 0.6f, bool alpha = false) {
        if (activePage >= 0) {
            // The outgoing page slides up to y 2000 unless alpha is set; in both modes its panels
            // fade to zero and are destroyed.
            if ( !alpha) {
                if (tweenPos != null)
                    tweenPos.onFinished = null;
                tweenPos = TweenPosition.Begin(comixPages[activePage], animTime, new Vector2(0, 2000));
            }
            SetTweenAlpha(comixPages[activePage], animTime);
        }
        if (pageNr >= 0) {
            comixPages[pageNr].transform.localPosition = new Vector2(0, 0); // Magic Value
            NGUITools.SetActive(comixPages[pageNr].gameObject, true);
        }
        activePage = pageNr;
        // For example, with three pages pageNr 2 is the last; with an empty list -1 also counts as
        // last.
        lastPage = pageNr == comixPages.Count - 1;
        OnCheckSkipStepButton();
        // Waits on whichever tweens were stored last, plus any pending wait.
        while ((tweenPos != null && tweenPos.enabled) || (tweenAlpha != null && tweenAlpha.enabled) || waitingTime) {
            yield return null;
        }
    }

    protected virtual void OnCheckSkipStepButton() { }

    void SetTweenAlpha(GameObject comixPage, float animTime) {
        foreach (var comixFrame in comixPage.GetComponentsInChildren<UIPanel>()) {
            // Each panel gets its own fade, but only the last stays in tweenAlpha, so waiting code
            // tracks that one.
            tweenAlpha = TweenAlpha.Begin(comixFrame.gameObject, animTime, 0f);
            tweenAlpha.method = UITweener.Method.EaseIn;
            EventDelegate.Set(tweenAlpha.onFinished,
                              () => { NGUITools.Destroy(UITweener.current.gameObject); });

        }
        DisableParticles(comixPage);
    }

    private void DisableParticles(GameObject comixPage) {
        foreach (var ps in comixPage.GetComponentsInChildren<ParticleSystem>()) {
            // A transparent start colour hides particles emitted from now on.
            ps.startColor = new Color(0, 0, 0, 0);
        }
    }

    internal Transform GetFrameTransform(int frameNr) {
        // frameNr must be a valid index into comixFrames; a null entry falls back to the panel at
        // the same index in comixFramesPanels, and null in both gives null.
        if (comixFrames[frameNr] != null) {
            return comixFrames[frameNr].transform;
        }
        if (comixFramesPanels[frameNr] != null) {
            return comixFramesPanels[frameNr].transform;
        }

        return null;
    }

    protected IEnumerator ShowFrame(int frameNr) {
        // Slides the frame in from (-2000, 775) with no delay before and one second after.
        return ShowFrame(frameNr, new Vector2(-2000, 775), false, 0, 1); // Magic Value
    }

    protected IEnumerator ShowFrame(int frameNr, Vector2 startPosition, bool alpha = false, float delayBefore = 0, float delayAfter = 1, float animTime = 0.6f) {
        Transform frameTransform = GetFrameTransform(frameNr);
        Vector3 endPosition = frameTransform.localPosition;
        // Keeps the frame's own depth so only x and y move.
        Vector3 startPosition3 = new Vector3(startPosition.x, startPosition.y, endPosition.z);

        NGUITools.SetActive(frameTransform.gameObject, true);
        if (frameTransform.GetComponent<UITexture>() != null) {
            // In alpha mode texture and panel are made transparent before being enabled, so they
            // do not flash at full opacity.
            if (alpha) {
                frameTransform.GetComponent<UITexture>().alpha = 0;
            }
            frameTransform.GetComponent<UITexture>().enabled = true;
        }
        if (frameTransform.GetComponent<UIPanel>() != null) {
            if (alpha) {
                frameTransform.GetComponent<UIPanel>().alpha = 0;
            }
            frameTransform.GetComponent<UIPanel>().enabled = true;
        }
        if (alpha) { // Magig Value
            if (tweenAlpha != null)
                tweenAlpha.onFinished = null;

            tweenAlpha = TweenAlpha.Begin(frameTransform.gameObject, animTime, 1f);
            tweenAlpha.delay = delayBefore;
            tweenAlpha.from = 0f;
            EventDelegate.Set(tweenAlpha.onFinished, () => {
                // An after-delay only follows a tween that ran at normal length; see
                // SkipComixStep.
                if (delayAfter > 0 && tweenAlpha.duration > 0.01f) {
                    waitingTime = true;
                    StartCoroutine(WaitForPage(delayAfter, "FarmeAlphaAfter"));
                }
            });
            while (tweenAlpha.enabled || waitingTime) {
                yield return null;
            }
        } else {
            frameTransform.localPosition = startPosition3;
            if (tweenPos != null) {
                tweenPos.onFinished = null;
            }
            tweenPos = TweenPosition.Begin(frameTransform.gameObject, animTime, endPosition);
            tweenPos.delay = delayBefore;
            tweenPos.from = startPosition3;
            EventDelegate.Set(tweenPos.onFinished, () => {
                if (delayAfter > 0 && tweenPos.duration > 0.01f) {
                    waitingTime = true;
                    StartCoroutine(WaitForPage(delayAfter, "FarmePosAfter"));
                }
            });
            while (tweenPos.enabled || waitingTime) {
                yield return null;
            }

        }
    }

    protected IEnumerator ShowBubble(int bubbleNr, bool tweenBubble = true, float delayBefore = 0, float delayAfter = 4, float animTime = 0.6f) { // Magig Value
        GameObject dialogBaloon = dialogBaloons[bubbleNr];
        // A null balloon slot shows nothing and returns at once.
        if (dialogBaloon != null) {
            Vector3 endPosition = dialogBaloon.transform.localPosition;
            Vector3 startPosition = dialogBaloon.transform.localPosition;
            if (tweenBubble) {
                // Rises 50 units into place when tweenBubble is set; otherwise it only fades in.
                startPosition = dialogBaloon.transform.localPosition + new Vector3(0, -50, 0); // Magig Value
            }
            var bubbleLabel = dialogBaloon.transform.FindChild("Label");
            // The balloon needs a child named Label; its z shifts by -5 on every show.
            bubbleLabel.localPosition += new Vector3(0, 0, -5);
            if (bubbleLabel.GetComponent<TypewriterEffect>() != null) {
                // A typing label becomes currentTypewriter so the next tap finishes the text
                // instead of skipping.
                SetTypewriter(bubbleLabel.GetComponent<TypewriterEffect>());
            } else {
                CancelTypewriter();
            }
            dialogBaloon.GetComponent<UIPanel>().alpha = 0;
            tweenAlpha = TweenAlpha.Begin(dialogBaloon, animTime, 1);
            tweenAlpha.from = 0;
            tweenAlpha.delay = delayBefore;
            dialogBaloon.transform.localPosition = startPosition;
            if (tweenPos != null)
                tweenPos.onFinished = null;
            tweenPos = TweenPosition.Begin(dialogBaloon, animTime, endPosition);
            tweenPos.from = startPosition;
            tweenPos.delay = delayBefore;
            // The after-delay hangs off the alpha tween but checks the position tween's duration;
            // both share animTime and delay.
            EventDelegate.Set(tweenAlpha.onFinished, () => {
                if (delayAfter > 0 && tweenPos.duration > 0.01f) {
                    waitingTime = true;
                    StartCoroutine(WaitForPage(delayAfter, "BubbleAfter"));
                }
            });

            dialogBaloon.GetComponent<UIPanel>().enabled = true;
            NGUITools.SetActive(dialogBaloon, true);
            while (tweenPos.enabled || waitingTime) {
                yield return null;
            }
        }
    }

    TypewriterEffect currentTypewriter;

    void SetTypewriter(TypewriterEffect typewriterEffect) {
        // Only one typewriter is tracked; a previous one is finished first.
        if (currentTypewriter != null) {
            CancelTypewriter();
        }
        currentTypewriter = typewriterEffect;
    }

    public void CancelTypewriter() {
        if (currentTypewriter != null) {
            currentTypewriter.enabled = false;
            // Shows the full text at once, then removes the effect so it cannot resume typing.
            currentTypewriter.GetComponent<UILabel>().text = currentTypewriter.GetText();
            Destroy(currentTypewriter);
            currentTypewriter = null;
        }
    }
}
