/*
 * Controls the pop-up panel for a selected building with rally, upgrade and destroy actions.
 * ManualStart binds the building and lays out the buttons, showing the rally button only for a
 * Barracks. SyncButtons writes the upgrade label, colored by whether the local player can afford
 * the cost. Upgrade needs two presses: the first calls ShowUpgradeRage and swaps the icon for a
 * check mark, the second starts the upgrade. Every action ends by destroying the panel's object.
 */
using System.Collections.Generic;

using UnityEngine;

public class BuildingPanel : MonoBehaviour
{
    /// <summary>
    /// Awake adds and OnDestroy removes, so the list holds panels whose objects still exist.
    /// </summary>
    public static List<BuildingPanel> panelList = new List<BuildingPanel>();

    public GameObject SetRallyPointButton;

    public GameObject UpgradeButton;

    public UILabel UpgradeLabel;

    public UISprite icon;

    public UISprite checkIcon;

    private Barracks barracks;

    private Building building;

    private bool selected;

    private void Awake()
    {
        checkIcon.gameObject.SetActive(false);

        if (!panelList.Contains(this))
        {
            panelList.Add(this);
        }
    }

    private void OnDestroy()
    {
        if (panelList.Contains(this))
        {
            panelList.Remove(this);
        }
    }

    public void ManualStart(Building building)
    {
        this.building = building;
        barracks = building as Barracks;

        SyncButtons();
    }

    internal void SyncButtons()
    {
        // Without barracks, the rally button is hidden and upgrade is centered; otherwise they sit
        // 40 units either side of center.
        if (barracks == null)
        {
            NGUITools.SetActive(SetRallyPointButton, false);
            UpgradeButton.transform.localPosition = Vector3.zero;
        }
        else
        {
            SetRallyPointButton.transform.localPosition = new Vector2(40, 0);
            UpgradeButton.transform.localPosition = new Vector2(-40, 0);
        }

        // At max level, the label shows only the level and a star, and the upgrade button is
        // hidden.
        bool isUpgradeMeax = building.level >= building.MaxLevel;

        if (isUpgradeMeax)
        {
            UpgradeLabel.text = building.level + " [star]";
        }
        else
        {
            GameResources upgradeCost = building.GetIngameUpgradeCost();

            string upgradeCostString = string.Empty;

            // An unaffordable cost is wrapped in red color tags and both icons are tinted red;
            // otherwise the icon is green and the check white.
            if (!The.Players.Local.Fits(upgradeCost))
            {
                upgradeCostString = "[ff0000]" + upgradeCost + "[-]";

                icon.color = Color.red;
                checkIcon.color = Color.red;
            }
            else
            {
                upgradeCostString = "" + upgradeCost;

                icon.color = Color.green;
                checkIcon.color = Color.white;
            }

            // The label shows the current level, an arrow marker, the max in bold, and the cost on
            // a new line.
            UpgradeLabel.text = building.level + "[right][b]" + building.MaxLevel + "[/b]\n[b]" + upgradeCostString;
        }

        UpgradeButton.SetActive(!isUpgradeMeax);
    }

    public void SetRallyPoint()
    {
        barracks.StartSetRallyPoint();

        ClosePanel();
    }

    /// <summary>
    /// Asks to confirm before the building is destroyed and its slot freed.
    /// </summary>
    public void DestroyBuilding()
    {
        GuiBase.DestroyConfirmPopup(building);

        ClosePanel();
    }

    public void ClosePanel()
    {
        Destroy(gameObject);
    }

    public void Upgrade()
    {
        // The first press only previews and marks the selection; the second press on the same
        // panel starts the upgrade.
        if (!selected)
        {
            selected = true;

            building.ShowUpgradeRage();

            icon.gameObject.SetActive(false);
            checkIcon.gameObject.SetActive(true);
        }
        else
        {
            building.StartUpgrade();
            ClosePanel();
        }
    }

    public void SetPanelPositionAndSize()
    {
        // Keeps x and y and sets z to -4.5.
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -4.5f);
        Vector3 defaultSize = GetOriginalSize();

        transform.localScale = defaultSize;
    }

    private Vector3 GetOriginalSize()
    {
        if (Camera.main == null)
        {
            Debug.LogWarning("Omg! Profukalasj kamera!");
            return Vector3.one;
        }

        // Size per viewport height times the 2D root scale times 1.25: size 5, height 1 and root
        // scale 0.01 give 0.0625; it falls back to one with no main camera.
        float pixelSize = Camera.main.orthographicSize / Camera.main.rect.height;

        Vector3 scale = GuiBase.UIRoot2D.transform.localScale;

        return scale * pixelSize * 1.25f;
    }
}
