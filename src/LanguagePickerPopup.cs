/// <summary>
/// Builds one button per selectable language in a centered row and sizes the window to fit;
/// choosing a language closes the popup.
/// </summary>
public class LanguagePickerPopup : IngamePopup {
    public UnityEngine.GameObject LanguageParentPanel;

    public LanguageButton LangaugeButtonPrefab;

    public UISprite WindowPanel;

    private System.Collections.Generic.List<LanguageButton> languageButtonList;

    protected override void ManualAwake() {
        System.Collections.Generic.List<Language> languages = new System.Collections.Generic.List<Language>();
        foreach (Language language in System.Enum.GetValues(typeof(Language))) {
            // Keeps the languages GlobalSetup allows, leaving out the enum's default value and
            // All.
            if (GlobalSetup.IsLanguageAllowed(language) && language != default(Language) && language != Language.All) {
                languages.Add(language);
            }
        }

        int index = 0;
        int lastIndex = languages.Count - 1;
        languageButtonList = new System.Collections.Generic.List<LanguageButton>();
        foreach (Language language in languages) {
            LanguageButton button = NGUITools.AddChild(LanguageParentPanel, LangaugeButtonPrefab.gameObject).GetComponent<LanguageButton>();
            NGUITools.SetActive(button.gameObject, true);
            languageButtonList.Add(button);
            button.SetLanguageAction(language, ChangeLanguage);
            // Buttons sit 93 units apart, centered on 0: with three languages, lastIndex is 2 and
            // they go to -93, 0 and 93.
            button.transform.localPosition = new UnityEngine.Vector2(93f * (index - lastIndex / 2f), 0f);
            index++;
        }

        // The window grows by 93 per extra button: three languages give 330 + 2 * 93 = 516.
        WindowPanel.width = 330 + lastIndex * 93;
    }

    /// <summary>
    /// Passed to every button as its action; it only closes the popup.
    /// </summary>
    private void ChangeLanguage() {
        Close();
    }
}
