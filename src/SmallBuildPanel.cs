/*
 * Lays out and drives the ring of SmallBuildButton instances around one building spot.
 * SetBuildingSpawn creates a button for each allowed role, sizes the panel from the main camera
 * and then hides the buttons; EnableBuildButtons and DisableBuildButtons later show or hide them,
 * while EnablePanel and DisablePanel toggle the whole panel. Each frame it writes the level label
 * of the building standing on the spot. The panel grows by half in building mode, passes resource
 * and status changes on to every button, and scales a range indicator to the attack range of the
 * selected button's building.
 */
using System.Collections.Generic;
using UnityEngine;

public class SmallBuildPanel : MonoBehaviour
{
    /// <summary>
    /// Radius of the button ring in local units, used by ChangeButtonPositions.
    /// </summary>
    private const float RadialDistance = 50;

    private static Vector3[] ButtonOffset = new[]{
        Vector3.zero,
        Vector3.zero,
        Vector3.zero,
        Vector3.zero,
        Vector3.zero,
        Vector3.zero,
        new Vector3(-30, 30),
        new Vector3(30, 30),
        new Vector3(-30, -30),
        new Vector3(30, -30),
        new Vector3(60, 0)
    };

    public SmallBuildButton smallBuildButtonPrefab;
    public UILabel levelLabel;
    public GameObject buttonContainer;
    /// <summary>
    /// Scaled by SetSelectedButton to the attack range of the selected building; scale zero when
    /// nothing is selected.
    /// </summary>
    public Transform rangeIndicator;

    private BuildingSpawn buildingSpawn;
    /// <summary>
    /// Set once the grow tween to 1.5 times the original size has started, so it is not started
    /// again while building mode lasts.
    /// </summary>
    private bool biggerPanel;

    /// <summary>
    /// List order decides each button's ring position; buttons remove themselves from it through
    /// DestroyButton.
    /// </summary>
    internal List<SmallBuildButton> smallBuildButtons = new List<SmallBuildButton>();

    /// <summary>
    /// These flags make the enable and disable calls idempotent: each only acts on a real change of
    /// state.
    /// </summary>
    private bool enabledButtons = true;
    private bool enabledPanel = true;

    public bool IsAnythingInQueue()
    {
        foreach (var i in smallBuildButtons)
        {
            if (i.enqued)
            {
                return true;
            }
        }
        return false;
    }

    public BuildingSpawn BuildingSpawn
    {
        get { return buildingSpawn; }
    }

    /// <summary>
    /// Returns the first button for the role, or null; DrawButtons relies on the null to avoid
    /// adding a role twice.
    /// </summary>
    public SmallBuildButton GetSmallBuildButton(BuildingRole role)
    {
        foreach (var i in smallBuildButtons)
        {
            if (i.buildingRole == role)
            {
                return i;
            }
        }
        return null;
    }

    internal void SetProgress(float progress)
    {
        Debug.Log("Setting progress to:" + progress);
    }



    public void SetBuildingSpawn(BuildingSpawn spawn)
    {
        gameObject.layer = 10;
        buildingSpawn = spawn;

        // DrawButtons runs before sizing, and the buttons end up hidden until EnableBuildButtons
        // is called.
        DrawButtons();
        SetPanelPositionAndSize();
        DisableBuildButtons();
    }

    private void Update()
    {
        UpdatedVision();

        if (buildingSpawn != null)
        {
            UpdateSpawnProgress();
        }
    }

    /// <summary>
    /// The label is cleared every frame and refilled only while the panel is enabled and a building
    /// stands on the spot whose renderer is visible or absent, as "[b]level/max" in NGUI bold
    /// markup.
    /// </summary>
    private void UpdateSpawnProgress()
    {
       

        var spawnIsUpgrading = false;


        Building building = buildingSpawn.building;
            levelLabel.text = string.Empty;

        if (enabledPanel && building != null)
        {
            if (building.childRenderer == null || building.childRenderer.isVisible)
            {
                levelLabel.text = "[b]" + building.level + "/" + building.MaxLevel;

                 // Durations at or below 0.0001 count as instant, so no progress is reported for
                 // them.
                 if ((building.state == Building.State.Construction && building.config.ConstructionTime > 0.0001f) ||
                     (building.state == Building.State.Upgrading && building.levelConfig.UpgradeTime > 0.0001f))
                {
                    // Progress is only reported outside popups and the removed-GUI state, and only
                    // for buildings of the local player; low quality settings round it for
                    // display.
                    if (The.ui.uiStatus != UIStatus.Popup && The.ui.uiStatus != UIStatus.RemovedGameGui  && building.attackable.player == The.Players.Local)
                    {
                        spawnIsUpgrading = true;
                        var progress = building.upgradeProcess.GetCompletePercent();
                        if (QualityDetection.IsAtmost(Quality.Low))
                        {
                            progress = Utils.RoundForUI(progress);
                        }
                        SetProgress(progress);
                    }
                }

            }
        }
    
    }

    /// <summary>
    /// Scale comes from GetOriginalSize, so calling this again after the camera changes rescales
    /// the panel.
    /// </summary>
    public void SetPanelPositionAndSize()
    {
        transform.localPosition = new Vector3(0f, 0f, -4f);

        var sizeVector = GetOriginalSize();
        transform.localScale = sizeVector;

    }

    private bool IsSpawnVisible()
    {
        return true;
    }

    private void UpdatedVision()
    {
    }

    internal void EnablePanel()
    {
        if (!enabledPanel)
        {
            NGUITools.SetActiveSelf(gameObject, true);


            enabledPanel = true;
        }
    }

    /// <summary>
    /// Resource labels are refreshed on every call; the rest runs only when the buttons were
    /// disabled: the container bounces from 1% to full size over 0.5 seconds, the panel size
    /// follows the UI status, every button is enabled and every live BuildingPanel resyncs its
    /// buttons.
    /// </summary>
    internal void EnableBuildButtons()
    {
        NotifyBuildingResLeft(The.ui.uiStatus);
        if (!enabledButtons) {

			buttonContainer.transform.localScale = Vector3.one * 0.01f;
			var tween = TweenScale.Begin(buttonContainer, 0.5f, Vector3.one);
			tween.method = UITweener.Method.BounceIn;
			
            NotifyBuildingStatusChange(The.ui.uiStatus);
            foreach (SmallBuildButton i in smallBuildButtons) {
                i.EnableButton();
            }

            foreach (BuildingPanel i in BuildingPanel.panelList)
            {
                if (i != null)
                {
                    i.SyncButtons();
                }
            }


            enabledButtons = true;
        }
    }

    /// <summary>
    /// Queue flags are cleared only when a building occupies the spot.
    /// </summary>
    internal void DisablePanel()
    {
        if (enabledPanel)
        {
            NGUITools.SetActiveSelf(gameObject, false);
            if (buildingSpawn.building != null)
            {
                DisableEnques();
            }

            enabledPanel = false;
        }
    }

    /// <summary>
    /// The range indicator is reset to zero even when the buttons were already disabled.
    /// </summary>
    internal void DisableBuildButtons()
    {
        if (enabledButtons) {
            foreach (SmallBuildButton i in smallBuildButtons) {
                i.DisableButton();
            }
            enabledButtons = false;
        }

        SetSelectedButton(null);
    }

    /// <summary>
    /// Buttons are only added for roles other than Null that have none yet, so repeated calls add
    /// just the missing ones; a new button may remove itself at once if its role cannot be built.
    /// </summary>
    internal void DrawButtons()
    {
        int buttonIndex = 0;
       
        
		var allowedRoles = buildingSpawn.GetAllowedBuildings();
        foreach (var buildingRole in allowedRoles)
        {
            var existingButton = GetSmallBuildButton(buildingRole);

            if (buildingRole != BuildingRole.Null && existingButton == null)
            {
                AddSmallBuildButton(buildingRole, buttonIndex);
                buttonIndex++;
            }
        }

        EnableBuildButtons();

        // The buttons are enabled first and hidden again straight away if the spot already holds a
        // building.
        if (IsSpawnVisible() == false || buildingSpawn.building != null)
        {
            DisableBuildButtons();
        }

        ChangeButtonPositions(true);
    }

    /// <summary>
    /// SetPanel must come before SetBuildingSpawn, because the latter may call DestroyButton
    /// through the panel.
    /// </summary>
    private void AddSmallBuildButton(BuildingRole buildingRole, int i)
    {
        var button = NGUITools.AddChild(buttonContainer, smallBuildButtonPrefab.gameObject).GetComponent<SmallBuildButton>();
        smallBuildButtons.Add(button);
        button.SetPanel(this);
        button.SetBuildingSpawn(buildingSpawn, buildingRole);
        button.SetPositionIndex(i);
    }

    /// <summary>
    /// Indices are rewritten first, then buttons are spread evenly clockwise from the top: with 4
    /// buttons the step is 90 degrees, giving (0,50), (50,0), (0,-50) and (-50,0). With no buttons
    /// the step is infinite but no loop body runs.
    /// </summary>
    public void ChangeButtonPositions(bool startBounce = false)
    {
        int count = smallBuildButtons.Count;

        int i = 0;
        foreach (SmallBuildButton smallBuildButton in smallBuildButtons)
        {
            smallBuildButton.SetPositionIndex(i);
            i++;
        }

        i = 0;
        float deltaAngle = 360f / count;
        foreach (SmallBuildButton smallBuildButton in smallBuildButtons)
        {
            float angle = deltaAngle * i; // degrees
            float angleRadians = angle * Mathf.Deg2Rad; // radians
            float x = Mathf.Sin(angleRadians) * RadialDistance;
            float y = Mathf.Cos(angleRadians) * RadialDistance;
            smallBuildButton.transform.localPosition = new Vector3(x, y);
            i++;
        }
    }

    public void NotifyResourcesGathered()
    {
        foreach (SmallBuildButton enqueButton in smallBuildButtons)
        {
            enqueButton.NotifyResourcesGathered();
        }
    }

    /// <summary>
    /// Clears the queue flag on every button except the given one; with null, all are cleared.
    /// </summary>
    public void DisableEnques(SmallBuildButton currentSmallBuildButton = null)
    {
        foreach (var i in smallBuildButtons) {

            if (currentSmallBuildButton != i) {
                i.enqued = false;
            }
        }
    }

    public void DepletedResources(BuildingRole buildingRole)
    {
        foreach (SmallBuildButton smallBuildButton in smallBuildButtons)
        {
            if (buildingRole == smallBuildButton.buildingRole)
            {
                smallBuildButton.DestroyButton();
                // The loop must stop here because DestroyButton removes the button from the list
                // being enumerated.
                break;
            }
        }
        
    }

    /// <summary>
    /// Gives the button's screen point shifted left by half the screen width and down by the full
    /// screen height; zero when the panel is disabled or no button has that kind.
    /// </summary>
    public Vector3 GetBuildingKindPosition(BuildingKind buildingKind)
    {
        if (!enabledPanel)
        {
            return Vector3.zero;
        }

        foreach(SmallBuildButton smallBuildButton in smallBuildButtons)
        {
            if (buildingKind == smallBuildButton.buildingKind)
            {
                var pos = The.gameLogic.gui.WorldToScreenPoint(smallBuildButton.transform.position);
                pos.x = pos.x - GuiBase.ScreenWidthDiv2;
                pos.y = pos.y - GuiBase.screenHeight;
                return pos;
            }
        }
        return Vector3.zero;
    }

    public void OnDestroyBuilding(BuildingKind buildingKind, Vector3 fromPosition)
    {
        // The spot is free again, so each button weighs its price against the resources anew.
        NotifyResourcesGathered();
        SetPanelPositionAndSize();
        ChangeButtonPositions();

        foreach (SmallBuildButton smallBuildButton in smallBuildButtons)
        {
            if (buildingKind == smallBuildButton.buildingKind)
            {

                // biggerPanel is reset so the grow tween starts again in building mode; the button
                // of the removed kind flies in from the building's position while the others
                // bounce.
                biggerPanel = false;
                NotifyBuildingStatusChange(The.ui.uiStatus);
                smallBuildButton.AnimateFrom(fromPosition);
            }
            else
            {
                smallBuildButton.StartBounce();
            }
        }
    }

    public void NotifyBuildingResLeft(UIStatus uiStatus)
    {
        foreach (SmallBuildButton smallBuildButton in smallBuildButtons)
        {
            smallBuildButton.NotifyBuildingStatusChange(uiStatus);
        }
    }
    /// <summary>
    /// In building mode the panel grows to 1.5 times its original size over 0.3 seconds, and it
    /// shrinks back otherwise; biggerPanel makes each tween start once per change.
    /// </summary>
    public void NotifyBuildingStatusChange(UIStatus uiStatus)
    {
        var originalsize = GetOriginalSize();
        if (uiStatus == UIStatus.BuildingMode)
        {
            if (!biggerPanel)
            {
                var tween = TweenScale.Begin(gameObject, 0.3f, originalsize * 1.5f);
                tween.method = UITweener.Method.EaseIn;
                biggerPanel = true;
            }
        }
        else if (biggerPanel)
        {
            var tween = TweenScale.Begin(gameObject, 0.3f, originalsize);
            tween.method = UITweener.Method.EaseIn;
            biggerPanel = false;
        }


        NotifyBuildingResLeft(uiStatus);
    }

    /// <summary>
    /// Size is orthographicSize / rect.height times the UI root's scale times 1.25: an orthographic
    /// size of 10 on a viewport of height 0.5 gives 20 × 1.25 = 25 times the root scale. Without a
    /// main camera the scale is one.
    /// </summary>
    private Vector3 GetOriginalSize()
    {
        if (Camera.main == null)
        {
            Debug.LogWarning("Omg! Profukalasj kamera!");
            return Vector3.one;
        }

        float factor = (Camera.main.orthographicSize / Camera.main.rect.height);
        Vector3 sizeVector = GuiBase.UIRoot2D.transform.localScale;
        return sizeVector * factor * 1.25f;
    }

    /// <summary>
    /// Every button is hidden whatever kind was added.
    /// </summary>
    public void AddBuilding(BuildingKind buildingKind)
    {
        DisableBuildButtons();
    }

    /// <summary>
    /// Range is the first spell's attack range at the level the local player would build; dividing
    /// by the parent's x scale cancels that scale, so the indicator's size equals the range. Null
    /// gives range zero, which hides it.
    /// </summary>
    internal void SetSelectedButton(SmallBuildButton button)
    {
        float range = 0;
        if (button != null)
        {
            int currentLevel = GameLogic.GetBuildingConstructionLevel(button.buildingKind, The.Players.Local);
            BuildingConfig buildingConfig = BuildingsSetup.GetBuildingConfig(button.buildingKind);

            range = buildingConfig.SpellConfig[0].MakeLevel(currentLevel).AttackRange;
        }

        rangeIndicator.localScale = Vector3.one* range / rangeIndicator.parent.localScale.x;
    }

    
}
