/*
 * Controls the map overlay: a static instance is registered in Awake, which then runs ManualStart
 * right away. ManualStart makes sure Session.CurrentLevel is set from the save and wires the play
 * button to load the next unlocked level. FadeIn and FadeOut toggle the overlay root object, and
 * SyncFullScreen forwards to the language selector only when one is set.
 */
using UnityEngine;

public class WorldMapOver : MonoBehaviour
{
    public Transform MapOver;
    public LanguageSelectorSmall LanguageSelectorPrefab;
    private LanguageSelectorSmall languageSelector;

    public Transform AnchorTopRight;
    public Transform AnchorBottomRight;
    public Transform AnchorBottomLeft;

    public UILabel missionName;
    public UILabel missionDescr;

    public UIButton PlayButton;

    private static WorldMapOver instance;
    public WorldMapOver()
    {
    }

    public static void SetInstance(WorldMapOver newInstance)
    {
        instance = newInstance;
    }

    public static WorldMapOver GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// Clears the static reference only if it still points at this object, so a newer instance is
    /// kept.
    /// </summary>
    private void OnDestroy()
    {
        if (GetInstance() == this)
        {
            SetInstance(null);
        }
    }

    private void Awake()
    {
        SetInstance(this);
        ManualStart();
    }

    private void SyncFullScreen()
    {
        if (languageSelector != null)
        {
            languageSelector.SyncFullScreen();
        }
    }

    public void FadeOut()
    {
        NGUITools.SetActive(MapOver.gameObject, false);
    }

    public void FadeIn()
    {
        NGUITools.SetActive(MapOver.gameObject, true);
    }

    public void ManualStart()
    {
        if (Session.CurrentLevel == null)
        {
            Session.CurrentLevel = Session.Save.DetectNextUnlockedLevel();
        }

        {
            UIEventListener.Get(PlayButton.gameObject).onClick = (a) =>
            {
                Debug.Log("Dolzhna bitj zagruzka novogo urovnja!");
                Session.LoadNextUnlockedLevel();
                return;
            };
        }

        if (LanguageSelectorPrefab != null)
        {
            Debug.Log("Neeed to add language slector!!");
        }

        SyncFullScreen();
    }
}
