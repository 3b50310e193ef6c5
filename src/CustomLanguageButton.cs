/*
 * Language button: hidden when at most one language is allowed, otherwise it shows a sprite named
 * after the current language, changes language on click and then calls action.
 */
using System;
using UnityEngine;

public class CustomLanguageButton : Script {
    public UISprite icon;
    public LanguagePickerPopup LanguagePickerPrefab;

    private void Awake() {
        CheckVisibility();
    }

    internal Action action;

    void OnClick() {
        // With more than two languages a picker popup is tried; if ShowLanguagesPopup returns
        // false, or with exactly two languages, the language changes directly.
        if (LanguageUtils.GetAllowedLanguagesCount() > 2) {
            if ( !GuiBase.ShowLanguagesPopup(UpdateLanguage, LanguagePickerPrefab)) {
                LanguageUtils.ChangeLanguage();
                UpdateLanguage();
            }
        } else {
            LanguageUtils.ChangeLanguage();
            UpdateLanguage();
        }
    }

    private void SetCurrentSprite() {
        SdUtils.SetSpriteName(icon.gameObject, LanguageConfig.CurrentLanguage.ToString());
    }

    private void UpdateLanguage() {
        SetCurrentSprite();
        if (action != null) {
            action();
        }
    }

    public void CheckVisibility() {
        if (LanguageUtils.GetAllowedLanguagesCount() <= 1) {
            NGUITools.SetActive(gameObject, false);
        } else {
            NGUITools.SetActive(gameObject, true);
            SetCurrentSprite();
        }
    }
}
