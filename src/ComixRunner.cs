/*
 * Shows a comic before a level. On Start, it hooks screen resizing to GuiBase when a ScreenManager
 * is present. It then spawns the comic under the center panel, wires Skip to load the current game
 * level and Next to advance one step, and starts the comic with the same level load as its
 * completion callback. OnGUI sets the GUI matrix and prints session errors on each GUI pass.
 */
using System.Collections;

using UnityEngine;

public class ComixRunner : Script
{
    public Comix comixPrefab;

    public GameObject SkipButton;

    public GameObject NextButton;

    private Comix comix;

    public void ResizeScreen()
    {
        GuiBase.UpdateResizeKoef(false);
    }

    private void Start()
    {
        ScreenManager screenManager = GetComponent<ScreenManager>();

        if (screenManager != null)
        {
            screenManager.onScreenSizeChanged = ResizeScreen;
            GuiBase.CheckOrAddUIRoot();
            screenManager.ResizeScreen();
        }

        ShowComix();
    }

    private void ShowComix()
    {
        comix = NGUITools.AddChild(GuiBase.PanelCenter, comixPrefab.gameObject).GetComponent<Comix>();

        if (SkipButton != null)
        {
            UIEventListener.Get(SkipButton).onPress = (go, isPressed) =>
            {
                // Both buttons act on release, not on press.
                if (!isPressed)
                {
                    LoadNextLevel();
                }
            };
        }

        if (NextButton != null)
        {
            NGUITools.SetActive(NextButton.gameObject, true);

            UIEventListener.Get(NextButton).onPress = (go, isPressed) =>
            {
                if (!isPressed)
                    comix.SkipComixStep();
            };
        }

        comix.StartComix(LoadNextLevel);
        StartCoroutine(ShowSkipButtonCoroutine());
    }

    private void LoadNextLevel()
    {
        Session.LoadCurrentGameLevel();
    }

    private IEnumerator ShowSkipButtonCoroutine()
    {
        if (SkipButton != null)
        {
            NGUITools.SetActive(SkipButton.gameObject, true);
        }

        yield break;
    }

    private void OnGUI()
    {
        GuiBase.SetGuiMatrix();
        Session.PrintErrors();
    }
}
