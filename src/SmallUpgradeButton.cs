/*
 * Runs one small upgrade button tied to a building. It keeps a ButtonState, shows cost, health,
 * cooldown and remaining-resource indicators, and starts upgrades on a click or, for the Main
 * role, a hotkey. SetBuildingSpawn binds the button to its building and registers it in the GUI's
 * smallUpgradeButtons list; the overridden listener callbacks then move the state through
 * Building, Upgrading, Idle and MaxLevel. When NotifyResourcesGathered is called, UpdatePrice
 * recolours the prices, switches between Idle and NoMoney, and starts a queued upgrade by itself
 * once it is affordable. The enqued flag only holds a true value after SetBuildingEnque has set
 * allowEnque.
 */
using System.Collections.Generic;
using UnityEngine;

public class SmallUpgradeButton : IBuildingStateListener 
{
	public enum ButtonState
	{
		Building = 0,
		Idle,
		NoMoney,
		Upgrading,
		MaxLevel,
	}

	/// <summary>
	/// Share of a resource left below which fewResources turns on; a ResourceLeftKoef of 0.05 sets
	/// it, and 0.1 or more clears it.
	/// </summary>
	private const float MinKoef = 0.1f;

	public UILabel PriceLabel;

	/// <summary>
	/// Child sprites found by name in Awake.
	/// </summary>
	internal UISprite UIprogress;
	internal UISprite Life;
	internal GameObject Enqued;
	public GameObject EnquedIndicator;
	internal UISprite Texture;
	internal UISprite border;
	internal UISprite borderBG;
	internal Transform Price;

	/// <summary>
	/// Looked up from the same named children as the fields above, so both sets refer to the same
	/// sprites when they are found.
	/// </summary>
	internal UISprite UIprogressXml;
	internal UISprite LifeXml;
	internal UISprite TextureXml;
	internal UISprite borderXml;
	internal UISprite borderBGXml;

	public GameObject Crystal;
	public GameObject Wood;
	public UILabel PriceCrystal;
	public UILabel PriceWood;
	public UISprite ResleftIcon;
	public UILabel Resleft;
	public GameObject Upgrade;
    public UILabel UpgradeLabel;

	internal BuildingSpawn buildingSpawn;
	
	internal BuildingKind buildingKind;
	internal BuildingRole buildingRole;

	internal Building building;

	/// <summary>
	/// Config of the next level (nextLevel), which supplies upgradeCost; buildingCurrentLevelConfig
	/// below is the current level's, read for resource generation.
	/// </summary>
	internal BuildingLevelConfig buildingLevelConfig;
	internal BuildingLevelConfig buildingCurrentLevelConfig;

	internal GameResources upgradeCost;
	internal int buildingLevel;
	internal int maxLevel;
	internal int nextLevel;
	/// <summary>
	/// Slot number that GetButtonPosition turns into an x offset.
	/// </summary>
	internal int buttonIndex;

	/// <summary>
	/// Stays false until SetBuildingEnque runs; while false the enqued setter stores false and
	/// leaves the visuals alone.
	/// </summary>
	bool allowEnque;
	bool enqued_;
	internal ButtonState buttonState;
    bool fewResources;

    /// <summary>
    /// True means an upgrade waits to be started automatically by UpdatePrice. Setting it shows the
    /// Enqued markers, dims Life to 0.65 alpha and shrinks the progress fill to 44x44; clearing it
    /// restores full alpha and 48x48.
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

            if (!allowEnque)
            {
                enqued_ = false;
                return ;
            }

            if (enqued_)
            {
                if (Enqued != null)
                {
                    NGUITools.SetActive(Enqued, true);
                }
                
                if (EnquedIndicator != null)
                {
                    NGUITools.SetActive(EnquedIndicator, true);
                }
				
                SetLifeColor(new Color(1,1,1,0.65f));
				SetProgressSize(44, 44);
            }
            else
            {
                if (Enqued != null)
                    NGUITools.SetActive(Enqued, false);
                if (EnquedIndicator != null)
                {
                    NGUITools.SetActive(EnquedIndicator, false);
                }
                SetLifeColor(new Color(1, 1, 1, 1));
				SetProgressSize(48, 48);
            }
        }
    }

	/// <summary>
	/// Main-role buttons keep their progress size.
	/// </summary>
	private void SetProgressSize(int w, int h)
	{
		if (buildingRole != BuildingRole.Main)
		{
			if (UIprogress != null)
			{
				UIprogress.width = w;
				UIprogress.height = h;
			}

			if (UIprogressXml != null)
			{
				UIprogressXml.width = w;
				UIprogressXml.height = h;
			}

		}
	}

	private void SetLifeColor(Color color)
	{
        if (Life != null)
		{
            Life.color = color;
		}

		if(LifeXml != null)
		{
			LifeXml.color = color;
		}
		
	}
	/// <summary>
	/// LoadingFill, Life, Border and Enqued must exist as children, and EnquedIndicator, Resleft
	/// and ResleftIcon must be assigned, or the chained calls throw; Image and BorderBG are
	/// optional. The price and resleft widgets start hidden.
	/// </summary>
	private void Awake() 
	{
		buttonState = ButtonState.Building;
		// Taps on the button reach Activate.
		UIEventListener.Get(gameObject).onClick = Activate;

		UIprogress = transform.FindChild("LoadingFill").GetComponent<UISprite>();
		Life = transform.FindChild("Life").GetComponent<UISprite>();

		var imageChild = transform.FindChild("Image");

		if (imageChild != null)
		{
			Texture = imageChild.GetComponent<UISprite>();
		}

		border = transform.FindChild("Border").GetComponent<UISprite>();

		if (transform.FindChild("BorderBG") != null)
		{
			borderBG = transform.FindChild("BorderBG").GetComponent<UISprite>();
		}

		UIprogressXml = transform.FindChild("LoadingFill").GetComponent<UISprite>();
		LifeXml = transform.FindChild("Life").GetComponent<UISprite>();

		if (imageChild != null)
		{
			TextureXml = imageChild.GetComponent<UISprite>(); ;
		}

		borderXml = transform.FindChild("Border").GetComponent<UISprite>();

		if (transform.FindChild("BorderBG") != null)
		{
			borderBGXml = transform.FindChild("BorderBG").GetComponent<UISprite>();
		}

		Enqued = transform.FindChild("Enqued").gameObject;
		// Both queue markers start hidden, matching enqued_ starting false.
		NGUITools.SetActive(Enqued, false);
        NGUITools.SetActive(EnquedIndicator, false);
		
        Price = transform.FindChild("Price");

		if (PriceLabel != null)
		{
			NGUITools.SetActive(PriceLabel.gameObject, false);
		}
		else
		{
        	NGUITools.SetActive(Price.gameObject, false);
		}

        NGUITools.SetActive(Resleft.gameObject, false);
        NGUITools.SetActive(ResleftIcon.gameObject, false);
    }

	/// <summary>
	/// Only the Main-role button polls the ResearchTier key through cInput and treats it as a
	/// click.
	/// </summary>
	private void Update()
	{
		if (buildingRole == BuildingRole.Main) 
		{
			if (cInput.GetKeyDown("ResearchTier"))
			{
                   Activate(gameObject);
            }
		}
	}

	/// <summary>
	/// With a null building, kind and role fall back to their zero enum values and no level data is
	/// read. Registration and SetBuildingEnque only run when The.gameLogic exists, so without it
	/// queuing stays off.
	/// </summary>
	internal void SetBuildingSpawn(BuildingSpawn buildingSpawn, Building building)
	{
		this.buildingSpawn = buildingSpawn;

		this.buildingKind = building == null ? 0 : building.buildingKind;
		this.buildingRole = building == null ? 0 : building.buildingRole;
        this.building = building;
        
        if (The.gameLogic != null)
        {
            The.gameLogic.gui.smallUpgradeButtons.Add(this);
            SetBuildingEnque();
        }

        if (building != null)
        {
            UpdateButtonLevel();
        }
	}		

	/// <summary>
	/// Takes the building's level, and the next level's config and cost while one is left.
	/// </summary>
	internal void UpdateButtonLevel()
	{
		buildingLevel = building.level;
		maxLevel = building.MaxLevel;
		nextLevel = buildingLevel + 1;
		buildingCurrentLevelConfig = building.levelConfig;
		// At level 5 with MaxLevel 5 the button goes to MaxLevel, and buildingLevelConfig and
		// upgradeCost keep their earlier values; at level 4 it loads level 5's config and cost.
		if (buildingLevel >= maxLevel)
		{
			SetMaxStateLevel();
			return;
		}
		buildingLevelConfig = BuildingsSetup.GetBuildingLevelConfig(buildingKind, nextLevel);
		upgradeCost = buildingLevelConfig.UpgradeIngameCost;
		// This is the only place the MaxLevel state is left, once the level is below the maximum
		// again.
		if (buttonState == ButtonState.MaxLevel)
		{
			UnSetMaxStateLevel();
		}
	}
	
	/// <summary>
	/// Needs a Level child holding an InfoLabel. Shows the final level, relabels UpgradeLabel with
	/// the UpgradeTierMax key, and hides the Upgrade object and the price. Clearing enqued drops
	/// any pending queue.
	/// </summary>
	private void SetMaxStateLevel()
	{
		buttonState = ButtonState.MaxLevel;
		enqued = false;
		NGUITools.SetActive(transform.FindChild("Level").gameObject, true);
		UILabel level = transform.FindChild("Level").FindChild("InfoLabel").GetComponent<UILabel>();
		if (level != null)
		{
			level.text = buildingLevel.ToString();
		}
		
		if (transform.FindChild("UpgradeLabel") != null)
		{
			transform.FindChild("UpgradeLabel").GetComponent<UILocalize>().key = "UpgradeTierMax";
			transform.FindChild("UpgradeLabel").GetComponent<UILocalize>().Localize();
		}		

		VisuallyDisableButton();
		NGUITools.SetActive(Upgrade, false);

		if (PriceLabel != null)
		{
			NGUITools.SetActive(PriceLabel.gameObject, false);
		}
		else
		{
			NGUITools.SetActive(Price.gameObject, false);
		}
	}

	/// <summary>
	/// Reverses SetMaxStateLevel: the state returns to Idle, Level is hidden, the label key goes
	/// back to UpgradeTier, and the Upgrade object and price show again.
	/// </summary>
	private void UnSetMaxStateLevel()
	{
		buttonState = ButtonState.Idle;
		NGUITools.SetActive(transform.FindChild("Level").gameObject, false);
		if (transform.FindChild("UpgradeLabel") != null)
		{
			transform.FindChild("UpgradeLabel").GetComponent<UILocalize>().key = "UpgradeTier";
			transform.FindChild("UpgradeLabel").GetComponent<UILocalize>().Localize();
		}
		VisuallyEnableButton();
		NGUITools.SetActive(Upgrade, true);

		if (PriceLabel != null)
		{
			NGUITools.SetActive(PriceLabel.gameObject, true);
		}
		else
		{
			NGUITools.SetActive(Price.gameObject, true);
		}
	}

	public void NotifyResearchTier()
	{
	}

	/// <summary>
	/// Click handler from Awake; always a manual activation.
	/// </summary>
	public void Activate(GameObject go)
	{
		Activate(go, false);
	}
	
	/// <summary>
	/// UpdatePrice passes automatic as true when it starts a queued upgrade. The outcome depends on
	/// buttonState.
	/// </summary>
	public void Activate(GameObject go, bool automatic)
	{
		switch (buttonState)
	{
		// Main clears its queue before trying. A successful manual upgrade of any other role
		// re-queues itself, so the following level starts on its own once the state is Idle again
		// and the cost fits.
		case ButtonState.Idle:
        {
			if(buildingRole == BuildingRole.Main)
			{
				enqued = false;
			}			
			
            if (building.StartUpgrade())
            {
				if (!automatic && buildingRole!=BuildingRole.Main )
            	{
					enqued = true;
				}

                // Animates the next level's cost at the button's world position.
                The.gameLogic.gui.AnimatePrice(buildingLevelConfig.UpgradeIngameCost, -200, transform.position);
            }
			else
			{
				// A failed start shows a small popup with the next level's icon and logs the
				// building kind.
				SmallPopup.CallSmallPopup(transform, "Building " + buildingKind + " upgrade failed", SdUtils.GetSpriteName(buildingKind, "86x80", nextLevel), string.Empty, "Building " + buildingKind + " upgrade failed", null, null, false);
				Debug.Log("Building " + buildingKind + " upgrade failed");
			}
			
			// Manual activations reset the UI status to Normal; automatic ones leave it unchanged.
			if (!automatic)
			{
				The.ui.uiStatus = UIStatus.Normal;
			}
			break;
		}	
		// In busy or unaffordable states a manual click toggles the queue instead of upgrading,
		// and automatic calls do nothing.
		case ButtonState.Building:
            case ButtonState.NoMoney:
			case ButtonState.Upgrading:
			{
                if (!automatic)
                {
    				enqued = !enqued;
    				
                    if (buttonState == ButtonState.Upgrading)
                    {
                        // Example: while upgrading 4 to 5 with maxLevel 5 no further level remains
                        // to queue, so the toggle is undone; in the Building state the current
                        // level is checked instead.
                        if (maxLevel == nextLevel)
                        {
							Debug.Log("Disable upgrade enque - next level is MAX!:"+nextLevel+"/" + maxLevel);
                            enqued = false;
                        }
                    }
                    else if (buttonState == ButtonState.Building)
                    {
                        if (maxLevel == buildingLevel)
                        {
							Debug.Log("Disable enque - current is MAX!:" + buildingLevel + "/" + maxLevel);
                            enqued = false;
                        }
                    }
    			}
			break;
		}
			// Clicks at the maximum level are ignored.
			case ButtonState.MaxLevel:
			{
			break;
		}
		}		
	}
	/// <summary>
	/// The price stays hidden during the upgrade; UpdatePrice shows it again only in Idle or
	/// NoMoney.
	/// </summary>
	public override void OnUpgradeStart()
	{
        if (PriceLabel != null)
		{
			NGUITools.SetActive(PriceLabel.gameObject, false);
		}
		else
		{
			NGUITools.SetActive(Price.gameObject, false);
		}

        buttonState = ButtonState.Upgrading;
	}
	/// <summary>
	/// Mirrors the building's health into the Life fill.
	/// </summary>
	public override void UpdateHealthPercent(float fillPercent)
	{
        if (Life != null)
        {
            Life.fillAmount = fillPercent;
        }

		if(LifeXml != null)
		{
			LifeXml.fillAmount = fillPercent;
		}
	}
	/// <summary>
	/// Readiness returns the button to Idle and reloads level data. The construction sound is
	/// queued only when manually is true.
	/// </summary>
	public override void OnBuildingReady(bool manually)
	{
        buttonState = ButtonState.Idle;
        UpdateButtonLevel();
		if (manually) 
		{
			The.gameLogic.soundQueue.Add(The.gameLogic.raceSoundsMap[building.attackable.player.Race].ConstructionComplete, null, 10);
		}
	}

    /// <summary>
    /// Refreshes resleft visibility and clears the cooldown fill. Only Construction maps to the
    /// Building state; other states leave buttonState as it is.
    /// </summary>
    public override void OnBuildingStateChanged(Building.State state)
    {
        NotifyBuildingStatusChange(The.ui.uiStatus);
        ResetCooldown();
		
		if(state == Building.State.Construction)
		{
			buttonState = ButtonState.Building;
		}

    }

	/// <summary>
	/// Unregisters the button first. If the spawn has a listener and the local player may build
	/// there, the listener gets the button's world point and the button is destroyed at once.
	/// Otherwise a 0.5 s red drop, fade and scale tween plays and destruction is delayed by the
	/// same time.
	/// </summary>
	public override void OnDestroyBuilding(bool sold)
	{
        The.gameLogic.gui.smallUpgradeButtons.Remove(this);
        bool transferred = buildingSpawn.listener != null && buildingSpawn.IsAllowedToBuidSometimes(buildingRole, The.Players.Local);
        if (transferred)
        {
            // Shifts local coordinates by half the screen width and by the full screen height
            // before converting to world space; with local (-60, -85) on a 1280x720 screen the
            // target is (580, 635).
            Vector3 target = (transform.localPosition);
            target.x = GuiBase.ScreenWidthDiv2 + target.x;
            target.y = GuiBase.screenHeight + target.y;
            Vector3 worldPoint = The.gameLogic.gui.ScreenToWorldPoint(target);
			buildingSpawn.listener.OnDestroyBuilding(buildingKind, worldPoint);

            Destroy(gameObject);
        }
        else
        {
            float duration = 0.5f;
            TweenPosition.Begin(gameObject, duration, transform.localPosition + new Vector3(0, -100, 0));
            if (Texture != null)
            {
                TweenColor.Begin(Texture.gameObject, duration, new Color(1, 0, 0));
            }
            if (TextureXml != null)
            {
                TweenColor.Begin(TextureXml.gameObject, duration, new Color(1, 0, 0));
            }
            if(Life != null)
            {
                TweenColor.Begin(Life.gameObject, duration, new Color(1, 0, 0));
            }
            if(LifeXml != null)
            {
                TweenColor.Begin(LifeXml.gameObject, duration, new Color(1, 0, 0));
            }
            if (borderBG)
            {
                TweenColor.Begin(borderBG.gameObject, duration, new Color(1, 0, 0));
            }
            if (borderBGXml)
            {
                TweenColor.Begin(borderBGXml.gameObject, duration, new Color(1, 0, 0));
            }
            
            TweenColor.Begin(gameObject, duration, new Color(1, 0, 0));
            TweenAlpha.Begin(gameObject, duration, 0f);
            TweenScale.Begin(gameObject, duration, new Vector3(2, 2, 2));
            NGUITools.SetActive(Upgrade, false);
            
            if (PriceLabel != null)
            {
                NGUITools.SetActive(PriceLabel.gameObject, false);
            }
            else
            {
                NGUITools.SetActive(Price.gameObject, false);
            }

            Destroy(gameObject, duration);
        }
        // The destroyed sound plays only when the building was not sold.
        if (!sold)
		{
			The.gameLogic.soundQueue.Add(The.gameLogic.raceSoundsMap[building.attackable.player.Race].BuildingDestroyed, null, 20);
		}
        // Reorders the remaining buttons after this one has left the list.
        The.gameLogic.gui.ReorderUpgradebuttons();
	}

	/// <summary>
	/// Clears the cooldown and reloads level data, which may switch to MaxLevel, before the
	/// completion sound.
	/// </summary>
	public override void OnUpgradeFinish()
	{
		buttonState = ButtonState.Idle;
		ResetCooldown();
		UpdateButtonLevel();
		The.gameLogic.soundQueue.Add(The.gameLogic.raceSoundsMap[building.attackable.player.Race].UpgradeComplete, null, 10);
	}
	
	public override void UpdateCooldownPercent(float fillPercent)
	{
		// At low quality the fill is passed through Utils.RoundForUI before it is shown.
		if (QualityDetection.IsAtmost(Quality.Low))
		{
			fillPercent = Utils.RoundForUI(fillPercent);
		}

        if (UIprogress != null)
        {
            UIprogress.fillAmount = fillPercent;
        }

		if (UIprogressXml != null)
		{
			UIprogressXml.fillAmount = fillPercent;
		}
	}
	
	public void ResetCooldown()
	{
        if (UIprogress != null)
        {
            UIprogress.fillAmount = 0;
        }

		if (UIprogressXml != null)
		{
			UIprogressXml.fillAmount = 0;
		}
	}

	private void VisuallyEnableButton()
	{
	}

	private void VisuallyDisableButton()
	{
	}
	
	/// <summary>
	/// Turns the border red and paints only the lacking price labels red; nothing here sets them
	/// back to white. The price object is shown only while resources are lacking.
	/// </summary>
	private void SetLackOfResources(bool resourceLacking, HashSet<ResourceType> lackingRes = null)
	{
		SetBorderColor(resourceLacking);

		if (lackingRes != null)
		{
			foreach (ResourceType type in lackingRes)
			{
				switch (type)
				{
					case ResourceType.Crystal:
					
						PriceCrystal.color = new Color(1, 0, 0);
					break;
					case ResourceType.Wood:
					
					PriceWood.color = new Color(1, 0, 0);
					break;
				}
			}
		}

		if (PriceLabel != null)
		{
			NGUITools.SetActive(PriceLabel.gameObject, resourceLacking);
		}
		else
		{
			NGUITools.SetActive(Price.gameObject, resourceLacking);
		}
	}

	/// <summary>
	/// Border is preferred; borderXml is coloured only when border is null.
	/// </summary>
	private void SetBorderColor(bool resourceLacking)
	{
		if (border != null)
		{
			if(resourceLacking)
			{
				border.color = new Color(1, 0, 0);
			}
			else
			{
				border.color = new Color(1, 1, 1);
			}
		}
		else if (borderXml != null)
		{
			if(resourceLacking)
			{
				borderXml.color = new Color(1, 0, 0);
			}
			else
			{
				borderXml.color = new Color(1, 1, 1);
			}
		}

	}
	
	/// <summary>
	/// Non-Main buttons sit in a row: index 3 gives (120, -85) and index 1 gives (0, -85). Main
	/// sits at (0, 180).
	/// </summary>
	private Vector3 GetButtonPosition()
	{
		if( buildingRole != BuildingRole.Main )
		{
			return new Vector3((buttonIndex-1) * 60, -85, 0);
		}
		return new Vector3(0, 180, 0);
	}

	/// <summary>
	/// A world position at the origin forces an immediate placement; otherwise the button tweens to
	/// its slot over 0.5 s with ease-in-out.
	/// </summary>
	internal void SetPosition(bool immidiate = true)
	{
		if(transform.position == Vector3.zero)
		{
			immidiate = true;
		}
				
		if(immidiate)
		{
			transform.localPosition = GetButtonPosition();
		}
		else
		{
			TweenPosition tweenPosition = TweenPosition.Begin(gameObject, 0.5f, GetButtonPosition());
			tweenPosition.method = UITweener.Method.EaseInOut;
		}
	}

    /// <summary>
    /// Texture is preferred; TextureXml gets the sprite only when Texture is null.
    /// </summary>
    internal void SetIcon(string iconName)
    {
        if (Texture != null)
        {
            Texture.spriteName = iconName;
        }
		else if(TextureXml != null)
		{
			TextureXml.spriteName = iconName;
		}
    }

	/// <summary>
	/// Acts only in Idle or NoMoney. It colours the prices, picks Idle or NoMoney, writes the cost
	/// texts, and finally starts a queued upgrade.
	/// </summary>
	private void UpdatePrice()
	{
        UpdateResleft(true);

        if (buttonState == ButtonState.Idle || buttonState == ButtonState.NoMoney)
        {
			if (PriceLabel != null)
			{
				NGUITools.SetActive(PriceLabel.gameObject, true);
			}
			else if (Price != null)
			{
	            NGUITools.SetActive(Price.gameObject, true);
			}
                        
            Color wood = Color.white;
            Color crystal = Color.white;
            
            // Fits with null checks the whole cost, and the per-type checks decide which of the
            // two colours turns red.
            if (!The.Players.Local.Fits(upgradeCost, null))
            {
                if (!The.Players.Local.Fits(upgradeCost, ResourceType.Wood))
                {
                    wood = new Color(1, 0, 0);
                }
                else
                {
                    wood = Color.white;
                }

                if (!The.Players.Local.Fits(upgradeCost, ResourceType.Crystal))
                {
                    crystal = new Color(1, 0, 0);
                }
                else
                {
                    crystal = Color.white;
                }
            }
            else
            {
                 // Green only when an affordable cost follows a non-Idle state (NoMoney); a plain
                 // Idle button keeps white prices.
                 if(buttonState != ButtonState.Idle)
                 {
                     wood = new Color(0,1,0);
                     crystal = new Color(0,1,0);
                 }
            }
                      
            // The whole cost decides the state. The label turns green only on the change from
            // NoMoney to Idle.
            if (!The.Players.Local.Fits(upgradeCost))
            {
                buttonState = ButtonState.NoMoney;
                VisuallyDisableButton();
                if (UpgradeLabel != null)
                {
                    UpgradeLabel.color = new Color(1, 0, 0);
                }

            }
            else
            {
                if (buttonState != ButtonState.Idle)
                {
                    buttonState = ButtonState.Idle;
                    VisuallyEnableButton();

                    if (UpgradeLabel != null)
                    {
                        UpgradeLabel.color = new Color(0, 1, 0);
                    }

                }
            }

            if (PriceWood != null && PriceCrystal != null)
            {
                PriceWood.text = upgradeCost[ResourceType.Wood].ToString();
                PriceCrystal.text = upgradeCost[ResourceType.Crystal].ToString();

                // With 150 wood and 0 crystal the crystal row hides and wood moves to (0, 0); with
                // 150 wood and 40 crystal wood sits at (0, -25).
                if (PriceCrystal.text == "0")
                {
                    NGUITools.SetActive(Crystal, false);
                    Wood.transform.localPosition = new Vector2(0, 0);
                }
                else
                {
                    NGUITools.SetActive(Crystal, true);
                    Wood.transform.localPosition = new Vector2(0, -25);
                }

                PriceWood.color = wood;
                PriceCrystal.color = crystal;
                NGUITools.SetActive(Wood, PriceWood.text != "0");
            }

			if (PriceLabel != null)
			{
				// Builds NGUI colour markup. Wood 150 and crystal 0 yields only the coloured wood
				// segment with its [wood] tag, and Trim drops its trailing space.
				var res = new System.Text.StringBuilder(128);
				if (upgradeCost[ResourceType.Wood] > 0)
				{
					res.Append("[" + NGUIText.EncodeColor(wood) + "]" + upgradeCost[ResourceType.Wood] + "[wood][-] ");
				}
				if (upgradeCost[ResourceType.Crystal] > 0)
				{
					res.Append("[" + NGUIText.EncodeColor(crystal) + "]" + upgradeCost[ResourceType.Crystal] + "[crystal][-]");
				}

				PriceLabel.text = res.ToString().Trim(); 
			}

			// A queued button that is now Idle starts its upgrade as an automatic activation.
			if (this != null && enqued && buttonState == ButtonState.Idle)
            {
                Activate(gameObject, true);
            }
        }
	}
	
	/// <summary>
	/// Clears the queue and hides its markers when allowEnque is set.
	/// </summary>
	void OnDestroy()
	{
		enqued = false;
	}

    /// <summary>
    /// Only the first ResourceGenerationSpeed entry is examined. Each time its share crosses
    /// MinKoef, fewResources flips and visibility is refreshed. NotifyBuildingStatusChange calls
    /// back here with checkResKoef false, which keeps the two methods from calling each other
    /// again.
    /// </summary>
    private void UpdateResleft(bool checkResKoef = true)
    {

        if (checkResKoef && buildingCurrentLevelConfig != null)
        {
            foreach (KeyValuePair<ResourceType, int> generationPair in buildingCurrentLevelConfig.ResourceGenerationSpeed)
            {
                float koef = buildingSpawn.ResourceLeftKoef(generationPair.Key);

                if (koef < MinKoef)
                {
                    if (!fewResources)
                    {
                        fewResources = true;
                        NotifyBuildingStatusChange(The.ui.uiStatus);
                    }
                }
                else if (fewResources)
                {
                    fewResources = false;
                    NotifyBuildingStatusChange(The.ui.uiStatus);
                }

                break;
            }
        }

        if (The.ui.uiStatus == UIStatus.BuildingMode || fewResources)
        {
            //show RESLEFT
            if (buildingCurrentLevelConfig != null)
            {
                foreach (KeyValuePair<ResourceType, int> generationPair in buildingCurrentLevelConfig.ResourceGenerationSpeed)
                {
                    ResleftIcon.spriteName = SdUtils.GetSpriteName(generationPair.Key, "16");
                    // The amount left is cast to int, so 12.7 shows as 12.
                    Resleft.text = ((int)buildingSpawn.ResourceLeft(generationPair.Key)).ToString();
                    break;
                }
            }
        }
    }

	/// <summary>
	/// Does nothing until a building is bound.
	/// </summary>
	internal void NotifyResourcesGathered()
	{
		if (building != null)
		{
            UpdatePrice();
		}
	}

	public override void OnHit(BuildingKind kind, float damage)
	{
	}
	
	/// <summary>
	/// Scales from 1.2 down to 1 and fades the border from a green tint to white over 1 s, playing
	/// once.
	/// </summary>
	public void Bounce()
	{
		TweenScale tweenScale = TweenScale.Begin(gameObject, 1f, Vector3.one);
		tweenScale.from = new Vector3(1.2f, 1.2f, 1.2f);
		
		tweenScale.method = UITweener.Method.BounceIn;
		tweenScale.style = UITweener.Style.Once; 
		
		if (border != null)	
		{
			TweenColor tweenColor = TweenColor.Begin(border.gameObject, 1f, Color.white);
			
			tweenColor.from = new Color(0.5f, 1, 0.5f, 1f);
			
			tweenColor.method = UITweener.Method.BounceIn;
			tweenColor.style = UITweener.Style.Once;
		}
		if (borderXml != null)	
		{
			TweenColor tweenColor = TweenColor.Begin(borderXml.gameObject, 1f, Color.white);
			
			tweenColor.from = new Color(0.5f, 1, 0.5f, 1f);
			
			tweenColor.method = UITweener.Method.BounceIn;
			tweenColor.style = UITweener.Style.Once;
		}
	}

	/// <summary>
	/// Hides level, upgrade and price without changing buttonState.
	/// </summary>
	public void SetAsUnknown()
	{
		NGUITools.SetActive(transform.FindChild("Level").gameObject, false);
		NGUITools.SetActive(Upgrade, false);
		
		if (PriceLabel != null)
		{
			NGUITools.SetActive(PriceLabel.gameObject, false);
		}
		else
		{
			NGUITools.SetActive(Price.gameObject, false);
		}
	}

    /// <summary>
    /// Must run before enqued can hold true; SetBuildingSpawn calls it when The.gameLogic exists.
    /// </summary>
    internal void SetBuildingEnque()
    {
        allowEnque = true;
    }

    /// <summary>
    /// Non-Main buttons start at the position the listener holds for their kind when it is not
    /// zero, Main starts at (0, 25), and everything else starts at zero.
    /// </summary>
    public void SetInitialPosition()
    {
        if (buildingSpawn.listener != null
            && buildingSpawn.listener.GetBuildingKindPosition(buildingKind) != Vector3.zero)
        {
            if (buildingRole != BuildingRole.Main)
            {
                transform.localPosition = buildingSpawn.listener.GetBuildingKindPosition(buildingKind);
            }
            else
            {
                transform.localPosition = new Vector3(0, 25, 0);
            }
        }
        else
        {
            transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Resleft shows in BuildingMode or while fewResources is set. It is then filled with
    /// checkResKoef false, so fewResources is not re-evaluated.
    /// </summary>
    public void NotifyBuildingStatusChange(UIStatus uiStatus)
    {
        if (Resleft != null)
        {
            if( uiStatus == UIStatus.BuildingMode ||
                fewResources)
            {
                NGUITools.SetActive(Resleft.gameObject, true);
                NGUITools.SetActive(ResleftIcon.gameObject, true);

                UpdateResleft(false);
            }
            else
            {
                NGUITools.SetActive(Resleft.gameObject, false);
                NGUITools.SetActive(ResleftIcon.gameObject, false);
            }
        }
    }
}
