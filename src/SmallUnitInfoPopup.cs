/*
 * Shows an information popup for one monster unit: the title with its level, an icon, general
 * config text, stats for its level and stats for each of its spells at that level. SetPlayer must
 * come before SetMonsterKind, because the refresh it starts reads localPlayer. A level passed to
 * SetLevel before that is kept; otherwise the player's own unit level is used. SetContents,
 * SetHeader, SetText and ResizePopup lay the text out in up to three columns and size the backdrop
 * and clip region to fit.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class SmallUnitInfoPopup : IngamePopup
{
    public UILabel dialogTitle;
    public UISprite dialogTitleBack;
    public UILabel header;
    public UILabel description;
    public UILabel description1;
    public UILabel description2;
    public UILabel description3;
    public UISprite descriptionBack;
    public UISprite Icon;
    public GameObject HeaderIconObject;
    public Transform panelContents;

    public ArtifactPopup ingamePopupPrefab;

    /// <summary>
    /// 0 means no level chosen yet; SetConfigs fills it from the player only in that case.
    /// </summary>
    protected int currentLevel;
    protected int currentHeroLevel;
    protected string popupDescr;


    public GameObject leftCornerObject;
    public UITexture leftCornerTexture;

    protected SessionPlayer localPlayer;
    private MonsterKind monsterKind;
    private MonsterConfig monsterConfig;
    private MonsterLevelConfig monsterCurrentLevelConfig;
    
    /// <summary>
    /// Sets the corner image for the unit, then rebuilds all popup text.
    /// </summary>
    internal void SetMonsterKind(MonsterKind kind)
    {
        monsterKind = kind;
        VersusImages.SetSingleTexture(leftCornerTexture, monsterKind, leftCornerObject, VersusImageKind.Small);
        UpdatePopupContents();
    }

    public void SetPlayer(SessionPlayer player)
    {
        localPlayer = player;
    }

    private void GetButtonState()
    {
        SetConfigs();        
    }

    /// <summary>
    /// A level given by SetLevel takes precedence, and the player's MonsterLevel entry is read only
    /// while currentLevel is 0. A unit the player lacks stays at 0, which leaves
    /// monsterCurrentLevelConfig unassigned here.
    /// </summary>
    private void SetConfigs()
    {
        currentHeroLevel = localPlayer.CurrentHeroLevel;
        if(currentLevel == 0) {
            currentLevel = localPlayer.MonsterLevel.ContainsKey(monsterKind) ?
                       localPlayer.MonsterLevel[monsterKind].GetValue() : 0;
        }
        monsterConfig = MonstersSetup.GetMonsterConfig(monsterKind, true);

        if (currentLevel > 0)
        {
            monsterCurrentLevelConfig = MonstersSetup.GetMonsterLevelConfig(monsterKind, currentLevel);
        }
    }

    private void UpdatePopupContents()
    {
        GetButtonState();        
        SetPopupDescription();

        if (Session.IntegrationServiceExists() && Session.IntegrationService.CanShare())
        {
            UIUtils.SetEnabled(HeaderIconObject.transform, true);            
            UIEventListener.Get(HeaderIconObject.gameObject).onClick = a => {
                    if(currentLevel > 1) {
                        Session.IntegrationService.ShareUpgrade(monsterKind, currentLevel);
                    } else {
                        Session.IntegrationService.ShareUnlock(monsterKind);
                    }
                };
        }else{
            UIUtils.SetEnabled(HeaderIconObject.transform, false);
        }

        string popupTitle = string.Format(Localization.Get("UnitLevel"), Localization.Get(monsterKind.ToString()), currentLevel);

        SetContents(popupTitle, SdUtils.GetSpriteName(monsterKind, "icon90"), 
            Localization.Get(monsterKind.ToString()), Localization.Get(monsterKind + "Descr"), 
            new string[] { monsterConfig.ToPopup(localPlayer), popupDescr });
    }

    /// <summary>
    /// Builds the unit's own level stats, then a yellow-headed block for each of its spells, with a
    /// blank line after each block.
    /// </summary>
    private void SetPopupDescription()
    {
        StringBuilder description = new StringBuilder(1024);

        if (monsterCurrentLevelConfig != null)
        {
            List<KeyValuePair<string, string>> cur = monsterCurrentLevelConfig.UnitLevelConfig.ToPopupList();
            int n = cur.Count;
            for (int i = 0; i < n; i++)
            {
                description.AppendFormat(cur[i].Key, cur[i].Value);
                description.AppendLine();
            }
            description.AppendLine();
        }

        // Spells without a prefab are skipped, as are spells whose level config yields no rows. At
        // level 0 no spell level is built, so no spell block appears.
        for (int i = 0; i < monsterConfig.SpellConfig.Count; i++)
        {
            SpellConfig sConfig = monsterConfig.SpellConfig[i];
            SpellKind spKind = sConfig.SpellKind;

            SpellPrefabConfig spc = PrefabLibrary.GetSpellPrefabConfig(spKind, true);

            if (spc == null)
            {
                continue;
            }

            Spell spell = spc.GetComponent<Spell>();

            SpellLevelConfig c = null;

            if (currentLevel > 0)
            {
                // Spell stats are scaled by the unit level and the player's current hero level.
                c = sConfig.MakeLevel(currentLevel, currentHeroLevel);
            }

            if (c != null)
            {
                List<KeyValuePair<string, string>> currentLevelPopup = spell.ToPopup(c, spKind);
                int nC = currentLevelPopup.Count;
                if (nC == 0)
                {
                    continue;
                }
                
                description.Append("[ffff00]")
                    .Append(Localization.Get(spKind.ToString()))
                    .Append("[-]\n");
                
                for (int j = 0; j < nC; j++)
                {
                    KeyValuePair<string, string> curStr = currentLevelPopup[j];
                    description.Append(string.Format(curStr.Key, curStr.Value)).AppendLine();
                }
                description.AppendLine();
            }        
        }
        
        popupDescr = description.ToString();
    }

    internal void SetContents(string newHeader, string headerIconName, string newDialogTitle, string textDescription, string[] descriptions)
    {
        SetTitle(newDialogTitle);
        SetHeader(newHeader, headerIconName);
        SetText(textDescription, descriptions);
    }

    /// <summary>
    /// With an icon the column labels start at y 47, without it at 109. SetText runs after this in
    /// SetContents and overwrites these positions when there is any column text.
    /// </summary>
    private void SetHeader(string newHeader, string newHeaderIconName)
    {
        header.text = newHeader;
        if (newHeaderIconName != string.Empty)
        {
            Icon.spriteName = newHeaderIconName;
            NGUITools.SetActive(HeaderIconObject, true);

            description1.transform.localPosition = new Vector2(description1.transform.localPosition.x, 47);
            description2.transform.localPosition = new Vector2(description2.transform.localPosition.x, 47);
            description3.transform.localPosition = new Vector2(description3.transform.localPosition.x, 47);
        }
        else
        {
            NGUITools.SetActive(HeaderIconObject, false);

            description1.transform.localPosition = new Vector2(description1.transform.localPosition.x, 109);
            description2.transform.localPosition = new Vector2(description2.transform.localPosition.x, 109);
            description3.transform.localPosition = new Vector2(description3.transform.localPosition.x, 109);
        }
    }

    private void SetTitle(string newTitle)
    {
        dialogTitle.text = newTitle;
        // The title backdrop is the label width plus 95, with at least 220. Example: a label 300
        // wide gives 395.
        float sizeX = System.Math.Max(220, dialogTitle.width + 30 + 65);
        dialogTitleBack.width = (int)sizeX;
        dialogTitleBack.height = 67;
    }

    /// <summary>
    /// Empty description strings are dropped, and the rest share the 630-wide area equally.
    /// Example: two texts give widths of 315 at x -315 and 0. The third label is still placed at x
    /// 315.
    /// </summary>
    private void SetText(string newText, string[] descriptions)
    {
        List<string> textArray = new List<string>();
        if (descriptions != null)
        {
            foreach (string desc in descriptions)
            {
                if (desc != string.Empty)
                {
                    textArray.Add(desc);
                }
            }
        }
        description.text = newText;
        description.width = 630;
        description.transform.localPosition = new Vector2(-315, 47);
        if (textArray.Count > 0)
        {
            description1.width = 630 / textArray.Count;
            description2.width = 630 / textArray.Count;
            description3.width = 630 / textArray.Count;
            float textY = description.transform.localPosition.y;
            if (newText != string.Empty)
            {
                // When a main text is present, the columns move below it by its height plus 10.
                textY -= (description.height + 10);
            }

            description1.transform.localPosition = new Vector2(-315 + description1.width * 0, textY);
            description2.transform.localPosition = new Vector2(-315 + description1.width * 1, textY);
            description3.transform.localPosition = new Vector2(-315 + description1.width * 2, textY);

            if (textArray.Count >= 1)
            {
                description1.text = textArray[0].Trim();
            }

            if (textArray.Count >= 2)
            {
                description2.text = textArray[1].Trim();
            }

            if (textArray.Count >= 3)
            {
                description3.text = textArray[2].Trim();
            }
        }
        ResizePopup();
    }

    /// <summary>
    /// Height is 110, plus the main text height and 10, plus the tallest column and 10, plus 30. It
    /// is capped at the smaller of 580 and screen height minus 120, then raised to at least 220.
    /// Example: text 40 and tallest column 200 give 400 on a tall screen. The panel offset is then
    /// 135 - 170 = -35, with a clip height of 340.
    /// </summary>
    private void ResizePopup()
    {
        float textHeight = 0f;
        if (description.text != string.Empty)
        {
            textHeight = description.height + 10;
        }
        float spellDescriptionHeight = 0f;
        spellDescriptionHeight = Mathf.Max(spellDescriptionHeight, description1.height + 10);
        spellDescriptionHeight = Mathf.Max(spellDescriptionHeight, description2.height + 10);
        spellDescriptionHeight = Mathf.Max(spellDescriptionHeight, description3.height + 10);

        float sizeY = 110f + textHeight + spellDescriptionHeight + 30f;
        sizeY = Mathf.Min(Mathf.Min(GuiBase.screenHeight - 120f, 580f), sizeY);
        sizeY = Mathf.Max(220f, sizeY);

        float panelOffsetY = 135f - (sizeY - 60) / 2;
        descriptionBack.width = 729;
        descriptionBack.height = (int)sizeY;
        descriptionBack.transform.localPosition = new Vector2(0, 0);

        panelContents.GetComponent<UIPanel>().baseClipRegion = new Vector4(0, panelOffsetY, 630, sizeY - 60);
        panelContents.localPosition = new Vector2(-10, -panelOffsetY);
    }

    /// <summary>
    /// Values of 0 or below are ignored, so the player's own level is used.
    /// </summary>
    public void SetLevel(int newLevel)
    {
        if (newLevel > 0)
        {
            currentLevel = newLevel;
        }
    }
}
