/*
 * One build option in the ring of buttons around a building spot: it shows a building role's
 * picture, price and how close the player is to affording it, and turns taps into selection,
 * construction or queuing. SmallBuildPanel creates it and must call SetPanel before
 * SetBuildingSpawn, because SetBuildingSpawn may call DestroyButton, which goes through the panel.
 * UpdateButton recomputes affordability from the local player's resources, and a queued button
 * whose cost now fits builds on its own. A tap on an affordable button selects it or, if already
 * selected, builds; a tap on an unaffordable one toggles its queue flag and clears the flag on its
 * siblings.
 */
using System.Collections.Generic;
using UnityEngine;

public class SmallBuildButton : MonoBehaviour
{
    /// <summary>
    /// Life and LifeXml are alternatives: SetLifeAmount and SetLifeColor write to Life when it is
    /// assigned and fall back to LifeXml otherwise, just as UpdateButton prefers Texture over
    /// TextureXml.
    /// </summary>
    public UISprite Life;
    public UISprite Texture;
    public GameObject Enqued;
    public GameObject EnquedIndicator;
    public UILabel Price;
    /// <summary>
    /// Shows the amount of wood or crystal left at the spot, next to ResleftIcon; both are visible
    /// only in building mode and for generator or Main roles.
    /// </summary>
    public UILabel Resleft;
    public UISprite ResleftIcon;
    
    public UISprite LifeXml;
    public UISprite TextureXml;
    public UISprite checkIcon;

    

    private UIPanel UIPanel;

    internal BuildingSpawn buildingSpawn;
    internal BuildingKind buildingKind;
    internal BuildingRole buildingRole;
    /// <summary>
    /// Position in the panel's button list, rewritten by ChangeButtonPositions; StartBounce uses it
    /// to stagger the bounce of each button.
    /// </summary>
    internal int buttonIndex;
    private SmallBuildPanel parentPanel;
    private bool enqued_;

    /// <summary>
    /// Showing the check icon hides TextureXml, so the two never show at once; Activate reads the
    /// backing field to choose between selecting and building.
    /// </summary>
    public bool Selected
    {
        get
        {
            return selected;

        }
        set
        {
            selected = value;
            checkIcon.gameObject.SetActive(value);
            TextureXml.gameObject.SetActive(!value);

        }
    }

    private bool selected;
    /// <summary>
    /// Starts true and is refreshed by UpdateButton; it is also false while a building stands on
    /// the spot. Activate uses it to choose between select/build and toggling the queue.
    /// </summary>
    private bool resourcesFits = true;
    private bool enabledButton = true;
    private bool allowEnque = true;
    /// <summary>
    /// Zero means the role cannot be built at all in this mission, and SetBuildingSpawn then
    /// removes the button.
    /// </summary>
    private int maxLevel;
    private BuildingConfig buildingConfig;

    /// <summary>
    /// While queued, both queue markers are shown and the life fill is dimmed to 65% alpha; leaving
    /// the queue hides them and restores full opacity.
    /// </summary>
    internal bool enqued
    {
        get
        {
            return enqued_;
        }
        set
        {
            enqued_ = value;
            // While allowEnque is false the stored value is forced back to false and the markers
            // are left as they are.
            if (allowEnque == false)
            {
                enqued_ = false;
                return;
            }
            
            if (enqued_)
            {
                NGUITools.SetActive(Enqued, true);
                NGUITools.SetActive(EnquedIndicator, true);
                SetLifeColor(new Color(1f, 1f, 1f, 0.65f));
            }

            if (!enqued_)
            {
                NGUITools.SetActive(Enqued, false);
                NGUITools.SetActive(EnquedIndicator, false);
                SetLifeColor(new Color(1f, 1f, 1f, 1f));
            }
        }
    }

    private void Awake()
    {
        // Kept for StartBounce, which sets this panel's alpha directly when the bounce animation
        // is skipped.
        UIPanel = GetComponent<UIPanel>(); 

        // Taps on the button reach Activate.
        UIEventListener.Get(gameObject).onClick = Activate;


        // Buttons start out of the queue and unselected; Selected = false also brings TextureXml
        // back and hides the check icon.
        NGUITools.SetActive(Enqued, false);
        if (EnquedIndicator != null)
        {
            NGUITools.SetActive(EnquedIndicator, false);
        }

        Selected = false;
    }

    public void Activate(GameObject go)
    {
        Activate(go, false);
    }

    /// <summary>
    /// automatic is true only for the call from UpdateButton, letting a queued button build without
    /// first being selected.
    /// </summary>
    public void Activate(GameObject go, bool automatic)
    {
        if (resourcesFits)
        {
            // Any activation with fitting resources first puts the UI status back to Normal.
            The.ui.uiStatus = UIStatus.Normal;

            // A first tap only selects; a tap on an already selected button, or an automatic call,
            // goes on to build.
            if ((automatic || selected) == true)
            {

                // An occupied spot is logged instead of built on; the selection is cleared in both
                // cases.
                if (buildingSpawn.building != null)
                {
                    Debug.LogError("Problem on :"+buildingSpawn.name);
                    Debug.LogError("Enque error! Trying to build:" + buildingKind);
                    Debug.LogError("Building found!" + buildingSpawn.building.buildingKind);
                    Debug.LogError("Button enque state" + enqued);


                }
                else
                {
                    buildingSpawn.Build(buildingRole, The.Players.Local);
                }
                
                 buildingSpawn.SetSelectedButton(null);
            }
            else
            {
                buildingSpawn.SetSelectedButton(this);
            }
        }
        else
        {
            // When the cost does not fit, the tap toggles the queue flag, and DisableEnques clears
            // it on every other button, so after the tap only this button can be queued.
            enqued = !enqued;
            parentPanel.DisableEnques(this);
        }

    }

    public void SetBuildingSpawn(BuildingSpawn buildingSpawn, BuildingRole buildingRole)
    {
        this.buildingSpawn = buildingSpawn;
        this.buildingRole = buildingRole;

        // The role is resolved to a concrete building kind through the local player, so the same
        // role can give different kinds per player.
        buildingKind = The.Players.Local.GetBuildingKind(buildingRole);
        // Named after what it builds, so the buttons of the ring can be told apart.
        name = "Build" + buildingKind;
        maxLevel = GameLogic.GetBuildingMaxLevelForMission(buildingKind, The.Players.Local);

        // Returning right after DestroyButton leaves buildingConfig unset and UpdateButton unrun
        // for a button that is being removed.
        if (maxLevel == 0 || buildingSpawn.IsAllowedToBuidSometimes(buildingRole, The.Players.Local) == false)
        {
            DestroyButton();
            return;
        }

        buildingConfig = BuildingsSetup.GetBuildingConfig(buildingKind);

        UpdateButton();
    }

    /// <summary>
    /// Only the resource a generator yields is shown: Wood for WoodGenerator, Crystal for
    /// CrystalGenerator; for any other role the loop matches nothing and the label keeps its text.
    /// The amount is truncated to an int.
    /// </summary>
    private void UpgradeResleft()
    {
        if (!enabledButton)
        {
            return;
        }

        foreach (KeyValuePair<ResourceType, int> kv in buildingSpawn.resourceLimit.Resources)
        {
            if ((kv.Key == ResourceType.Wood && buildingRole == BuildingRole.WoodGenerator) ||
                (kv.Key == ResourceType.Crystal && buildingRole == BuildingRole.CrystalGenerator))
            {
                ResleftIcon.spriteName = SdUtils.GetSpriteName(kv.Key, "16");
                Resleft.text = ((int)buildingSpawn.ResourceLeft(kv.Key)).ToString();
                break;
            }

        }
       
    }

    /// <summary>
    /// The order matters: affordability is computed first, an occupied spot then overrides it to
    /// false, and only then can a queued button build automatically.
    /// </summary>
    private void UpdateButton()
    {
        if (Texture != null)
        {
            Texture.spriteName = SdUtils.GetSpriteName(buildingKind, "86x80", 1);
        }
        else if (TextureXml != null)
        {
            TextureXml.spriteName = SdUtils.GetSpriteName(buildingKind, "86x80", 1);
        }

        string priceText = string.Empty;

      
        if (The.ui.uiStatus == UIStatus.BuildingMode)
        {
            UpgradeResleft();
        }

        resourcesFits = The.Players.Local.Fits(buildingConfig.ConstructionCost);

        if (buildingSpawn.building != null)
        {
             resourcesFits = false;
        }

        
        int missingResourceCount = 0;
        float missingResourceRatio = 0;
        // The life fill averages how far each missing resource is from its cost: with a cost of
        // 100 wood and 50 crystal while holding 40 wood and 10 crystal, the ratios 0.4 and 0.2
        // average 0.3 and the fill is 0.7. If every priced resource fits the fill is 0; a null
        // cost leaves the fill alone and the price text empty.
        if (buildingConfig.ConstructionCost != null)
        {
            if (buildingConfig.ConstructionCost[ResourceType.Wood] > 0)
            {
                if (!The.Players.Local.Fits(buildingConfig.ConstructionCost, ResourceType.Wood))
                {
                    missingResourceCount++;
                    missingResourceRatio += (float)The.Players.Local.Resources[ResourceType.Wood] / buildingConfig.ConstructionCost[ResourceType.Wood];
                }
                // Wood goes on the first line and crystal on the second; the Trim below drops the
                // trailing newline when only wood is priced.
                priceText = priceText + buildingConfig.ConstructionCost[ResourceType.Wood] + "\n";
            }
            if (buildingConfig.ConstructionCost[ResourceType.Crystal] > 0)
            {
                if (!The.Players.Local.Fits(buildingConfig.ConstructionCost, ResourceType.Crystal))
                {
                    missingResourceCount++;
                    missingResourceRatio += (float)The.Players.Local.Resources[ResourceType.Crystal] / buildingConfig.ConstructionCost[ResourceType.Crystal];
                }
                priceText += buildingConfig.ConstructionCost[ResourceType.Crystal];
            }

            if (missingResourceCount > 0)
            {
                // we are missing at least 1 resource
                SetLifeAmount(1 - (missingResourceRatio / missingResourceCount));
            }
            else
            {
                SetLifeAmount(0);
            }
        }

        // Activate runs before the flag is cleared, so the build happens while the button still
        // counts as queued.
        if (resourcesFits && enqued)
        {
            Activate(gameObject, true);
            enqued = false;
        }


        
        Price.text = priceText.Trim();
        // The price turns red for an occupied spot as well as for missing resources.
        if (resourcesFits)
        {
            Price.color = Color.green;
        }
        else
        {
            Price.color = Color.red;
        }
    }

    private void SetLifeAmount(float amount)
    {
        if (Life!=null)
        {Life.fillAmount = amount;}
        else if (LifeXml!=null)
        {
            LifeXml.fillAmount = amount;
        }
    }

    private void SetLifeColor(Color color)
    {
        if (Life != null)
        {
            Life.color = color;
        }
        else if (LifeXml != null)
        {
            LifeXml.color = color;
        }
    }

    public void SetBuildingEnque(bool allowBuildingEnque) {
    }

    internal void SetPanel(SmallBuildPanel panel) {
        parentPanel = panel;
    }

    // Sets the order of button when multiple buttons are in place
    public void SetPositionIndex(int i) {
        buttonIndex = i;
    }

    /// <summary>
    /// EnableButton and DisableButton are guarded by enabledButton, so repeat calls do nothing; a
    /// disabled button also skips UpgradeResleft and NotifyBuildingStatusChange.
    /// </summary>
    public void EnableButton()
    {
        if (!enabledButton) {
            NGUITools.SetActive(gameObject, true);
            enabledButton = true;
        }
    }

    /// <summary>
    /// The button leaves the list before ChangeButtonPositions runs, so the ring is laid out again
    /// without it.
    /// </summary>
    public void DestroyButton() {
        parentPanel.smallBuildButtons.Remove(this);
        Destroy(gameObject);
        parentPanel.ChangeButtonPositions();
    }

    public void DisableButton() {
        if (enabledButton)
        {
            NGUITools.SetActive(gameObject, false);
            enabledButton = false;
        }
    }
   
    public void NotifyResourcesGathered()
    {
        UpdateButton();
    }

    /// <summary>
    /// The button jumps to the given world position and eases back to its own local position over
    /// 0.5 seconds.
    /// </summary>
    public void AnimateFrom(Vector3 fromposition)
    {
        var localposition = transform.localPosition;
        transform.position = fromposition;

        float remaningdistance = 0.5f;
        var tween = TweenPosition.Begin(gameObject, 1f * remaningdistance, localposition);
        tween.method = UITweener.Method.EaseOut;
  
    }

    /// <summary>
    /// Each button drops 100 units and bounces back over 0.5 + 0.2 × buttonIndex seconds, so index
    /// 3 takes 1.1 seconds, while fading in from 0 over 0.5 seconds; with MoveWithTouch the panel
    /// is just made fully opaque.
    /// </summary>
    public void StartBounce()
    {
        if (!GlobalSetup.MoveWithTouch)
        {
            var localposition = transform.localPosition;
            transform.localPosition = localposition + new Vector3(0, -100, 0);

            const float offsettime = 0.2f;

            var tween = TweenPosition.Begin(gameObject, 0.5f + offsettime * buttonIndex, localposition);
            tween.method = UITweener.Method.BounceIn;
            TweenAlpha.Begin(gameObject, 0.5f, 1f).from = 0f;
        }
        else
        {
            UIPanel.alpha = 1;
        }
    }

    /// <summary>
    /// For Main, UpgradeResleft matches no resource, so the label is shown with whatever text it
    /// already holds.
    /// </summary>
    internal void NotifyBuildingStatusChange(UIStatus uiStatus)
    {
        if (!enabledButton)
        {
            return;
        }

        if (buildingRole == BuildingRole.CrystalGenerator || buildingRole == BuildingRole.WoodGenerator || buildingRole == BuildingRole.Main)
        {
            if (uiStatus == UIStatus.BuildingMode)
            {
                UpgradeResleft();
                NGUITools.SetActive(Resleft.gameObject, true);
                NGUITools.SetActive(ResleftIcon.gameObject, true);
            }
            else
            {
                NGUITools.SetActive(Resleft.gameObject, false);
                NGUITools.SetActive(ResleftIcon.gameObject, false);
            }
        }
        else
        {
            NGUITools.SetActive(Resleft.gameObject, false);
            NGUITools.SetActive(ResleftIcon.gameObject, false);
        }
    }
}
