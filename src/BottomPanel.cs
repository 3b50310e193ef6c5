/*
 * Drives the in-game bottom HUD. Awake publishes a static instance for other code. ManualStart
 * wires the experience bar and the fullscreen, sound and menu buttons, and ManualUpdate forwards
 * input polling to the AbilityButtonXml list. Spell container events and activation calls reach
 * those buttons by spell match or by index. The goal panel shows a permanent goal sized to its
 * label, and a temporary message can replace it for five seconds before a coroutine restores the
 * saved goal. HideGameGUI and ShowGameGUI slide the side panels out or back around cinematic
 * lines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BottomPanel : MonoBehaviour, ISpellContainerListener
{
	public WaveButton WaveButton;

	public ExpProgressListener ExpBar;
	public Transform LeftPanel;
	public Transform RightPanel;

	public Transform goalPanel;
	public UILabel goalPanelLabel;

	public UIButton ConfigButton;
	public UIButton MaximizeMinimizeButton;
	public UIButton SoundOnOffButton;

	const int MinimumWidth = 1280;
	const float DesiredHeightPercent = 0.33f;
	public List<AbilityButtonXml> abilityButtons = new List<AbilityButtonXml>();
	internal const int SpellButtonWidth = 90;
	internal const int SpellButtonHeight = 93;
	internal const int SpellButtonOffsetX = -140;
	internal const int SpellButtonOffsetY = -310;
	
	private float BottomPanelHeight
	{
		get
		{
			return 0;
		}
	}
	
	/// <summary>
	/// Single shared panel reached through GetInstance and used by the static highlight helpers; it
	/// is null until Awake runs and after the registered panel is destroyed.
	/// </summary>
	private static BottomPanel instance;
	
	public static void SetInstance(BottomPanel newInstance)
	{
		instance = newInstance;
	}
	
	public static BottomPanel GetInstance(){ return instance;}
	
	void OnDestroy()
	{
		// Clears the slot only if it still points at this panel, so a newer panel that has already
		// registered itself stays registered.
		if (GetInstance() == this)
		{
			SetInstance(null);
		}
	}

	void Awake()
	{
		SetInstance(this);
	}
	
	/// <summary>
	/// Setup order matters: the fullscreen button is stored in gui before SyncFullScreen, which
	/// reads it from there. The experience listener is attached before UpdateExpirience so the
	/// current value reaches the bar. Each onClick handler is assigned with "=", so a repeated call
	/// replaces the handler instead of adding a second one.
	/// </summary>
	internal void ManualStart()
	{
		this.transform.localPosition = new Vector3(0, 0, 30);
		ClearGoal();
		NotifyResearchedTier();
		
		The.Players.Local.sessionPlayer.expListener = ExpBar;
		The.Players.Local.sessionPlayer.UpdateExpirience();
		
		The.gameLogic.gui.fullscreenButton = MaximizeMinimizeButton.transform;
		UIEventListener.Get(MaximizeMinimizeButton.gameObject).onClick = delegate(GameObject gameObject)
		{
			Utils.ToggleFullscreen();
		};
		
		UIEventListener.Get(SoundOnOffButton.gameObject).onClick = delegate(GameObject gameObject)
		{
			UIUtils.ToggleSound();
			// Refreshes the icon right after the toggle so it matches the new mute state.
			SyncSound();
		};
		
		SyncSound();
		
		// Hides the fullscreen button when GlobalSetup.allowFullScreen is false; SyncFullScreen
		// still updates its icon.
		NGUITools.SetActive(The.gameLogic.gui.fullscreenButton.gameObject, GlobalSetup.allowFullScreen);
		SyncFullScreen();
		
		UIEventListener.Get(ConfigButton.gameObject).onClick = delegate(GameObject gameObject)
		{
			The.gameLogic.gui.ToggleIngameMenu();
		};
	}
	
	public void ToggleEquipment()
	{
		Debug.Log("ToggleEquipment");
	}
	
	public void ShowEquipmentScreen(Artifact artifact)
	{
		Debug.Log("ShowEquipmentScreen:" + artifact);
	}
	
	/// <summary>
	/// Shows the "sound-on" sprite while sound is not muted and "sound-off" while it is; does
	/// nothing when no button is assigned.
	/// </summary>
	void SyncSound()
	{
		if (SoundOnOffButton != null)
		{
			if (!UIUtils.IsSoundMuted())
			{
				SoundOnOffButton.tweenTarget.SetSpriteName("sound-on");
			}
			else
			{
				SoundOnOffButton.tweenTarget.SetSpriteName("sound-off");
			}
		}
	}
	
	internal void SyncFullScreen()
	{
		// Skips the update until gameLogic exists and ManualStart has stored the fullscreen
		// button. While in fullscreen the icon reads "minimize", since a click would leave
		// fullscreen.
		if (The.gameLogic != null && The.gameLogic.gui.fullscreenButton != null)
		{
			var spriteTransform = The.gameLogic.gui.fullscreenButton.FindChild("BackgroundMinMax");
			if (Utils.IsFullscreen())
			{
				spriteTransform.SetSpriteName("minimize");
			}
			else
			{
				spriteTransform.SetSpriteName("maximize");
			}
		}
	}
	
	
	internal void NotifyResearchedTier()
	{
		UpdateSpellButtons();
	}
	
	
	public void UpdateSpellButtons()
	{
		foreach(var abilityButton in this.abilityButtons)
		{
			abilityButton.UpdateButton();
		}
	}
	
	public void ProcessSpellButtonsInput()
	{
		foreach(var abilityButton in this.abilityButtons)
		{
			abilityButton.ProcessInput();
		}
	}
	
	/// <summary>
	/// Prefers the text held by an attached TypewriterEffect and otherwise uses the label text;
	/// returns an empty string when no label is assigned.
	/// </summary>
	string GetCurrentGoalText()
	{
		if (goalPanelLabel != null)
		{
			if (goalPanelLabel.gameObject.GetComponent<TypewriterEffect>() != null)
			{
				return goalPanelLabel.gameObject.GetComponent<TypewriterEffect>().GetText();
			}
			else
			{
				return goalPanelLabel.text;
			}
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Permanent goal saved while a temporary message is shown; empty means no saved goal is held.
	/// </summary>
	internal string backupGoalText = string.Empty;

	/// <summary>
	/// Only the first temporary message saves the current goal. Later ones leave backupGoalText
	/// alone, so the permanent goal survives stacked messages. For example, goal "A", then temp "B"
	/// saves "A"; temp "C" a moment later keeps "A" and restarts the timer; five seconds after "C",
	/// "A" comes back and the backup is emptied. An empty tmpMessage restores the backup at once.
	/// </summary>
	public void SetGoalTemp(string tmpMessage, bool bounce = true)
	{
		string curMessage = GetCurrentGoalText();
		if (tmpMessage != string.Empty)
		{
			if (tmpMessage != curMessage) 
			{
				
				if (backupGoalText == string.Empty)
				{
					backupGoalText = curMessage;
				}
				
				The.ui.SetGoalUntranslated(tmpMessage, true);
				if (goalPanelLabel != null)
				{
					if (bounce)
					{
						// Bounce pops the label from 1.1 scale back to 1 over one second.
						var scaler = TweenScale.Begin(goalPanelLabel.gameObject, 1, Vector3.one);
						scaler.from = new Vector3(1.1f, 1.1f, 1f);
						scaler.method = UITweener.Method.BounceIn;
					}
					else {
						goalPanelLabel.transform.localScale = Vector3.one;
					}
				}
			}
			
			// Both calls use the string overloads, because Unity stops a coroutine by name only if
			// it was started by name. Restarting here gives every new temporary message a full
			// five seconds.
			StopCoroutine("RemoveGoalTemp");
			StartCoroutine("RemoveGoalTemp");
		}
		else 
		{
			The.ui.SetGoalUntranslated(backupGoalText, false);
			backupGoalText = string.Empty;
		}
	}
	
	IEnumerator RemoveGoalTemp()
	{
		yield return new WaitForSeconds(5);
		SetGoalTemp(string.Empty);
	}
	
	/// <summary>
	/// With dropTmpGoal the pending restore is cancelled and the backup forgotten; otherwise a
	/// temporary message still running would bring back the old goal five seconds later and
	/// overwrite this one.
	/// </summary>
	public void SetGoal(string message, bool instant = false, bool dropTmpGoal = false)
	{
		if (goalPanelLabel == null)
		{
			return;
		}
		
		if (dropTmpGoal)
		{
			StopCoroutine("RemoveGoalTemp");
			backupGoalText = string.Empty;
		}
		
		if (!string.IsNullOrEmpty(message))
		{
			// The label is hidden while the typewriter effect is swapped, then shown again once
			// the new text is set.
			if (!instant) goalPanelLabel.enabled = false;
			NGUITools.SetActive(goalPanel.gameObject, true);
			if (goalPanelLabel.text != message && goalPanelLabel.gameObject.GetComponent<TypewriterEffect>() != null)
			{
				// An old typewriter effect is removed only when the text changes; re-sending the
				// same text leaves any running effect alone.
				UnityEngine.GameObject.Destroy(goalPanelLabel.gameObject.GetComponent<TypewriterEffect>());
			}
			if (!instant && goalPanelLabel.text != message)
			{
				goalPanelLabel.gameObject.AddComponent<TypewriterEffect>();
			}
			goalPanelLabel.text = message;
			goalPanelLabel.enabled = true;
			Transform goalSprite = goalPanel.FindChild("BackgroundGoalNgui");
			UISprite resizeableSprite = goalSprite.GetComponent<UISprite>();
			UIWidget resizeableWidget = goalSprite.GetComponent<UISprite>();
			float duration = 0.3f;
			// The background grows with the label: a label 40 high and 300 wide gives a sprite of
			// 40 + 43 + 15 = 98 by 300 + 250 = 550.
			float height = goalPanelLabel.localSize.y + 43 + 15;
			int width = (int)goalPanelLabel.localSize.x;
			if (resizeableSprite != null)
			{
				if (!instant)
				{
					if (goalPanelLabel.gameObject.GetComponent<TweenScale>() != null)
					{
						// Stops any bounce scale tween from SetGoalTemp so it does not run during
						// the 0.3 second resize.
						goalPanelLabel.gameObject.GetComponent<TweenScale>().enabled = false;
					}
					var tw = TweenWidth.Begin(resizeableSprite, duration, width + 250);
					tw.method = UITweener.Method.EaseInOut;
					var th = TweenHeight.Begin(resizeableSprite, duration, (int)height);
					th.method = UITweener.Method.EaseInOut;
				}
				else {
					resizeableSprite.width = width + 250;
					resizeableSprite.height = (int)height;
				}
			}
			else if (resizeableWidget != null)
			{
				resizeableWidget.width = width + 250;
				resizeableWidget.height = (int)height;
			}
		}
		else
		{
			// An empty or null message clears the label and hides the whole panel; ClearGoal
			// relies on this.
			goalPanelLabel.text = message;
			goalPanel.gameObject.SetActive(false);
		}
		
	}
	
	public void ResizeScreen()
	{
		UIOptimizedAnchor.OnResize();
		
		SyncFullScreen();
	}
	
	internal void ManualUpdate()
	{
		ProcessSpellButtonsInput();
	}
	
	internal bool panelShown = true;
	/// <summary>
	/// panelShown follows the component's enabled state. On enable, anchors are recomputed because
	/// the screen may have changed size while the panel was off.
	/// </summary>
	void OnEnable()
	{
		panelShown = true;
		
		ResizeScreen();
	}
	
	void OnDisable()
	{
		panelShown = false;
	}
	
	/// <summary>
	/// Moves the side panels from their shown x of ±480 to ±780 over 0.2 seconds and turns off the
	/// experience bar, wave button and goal panel.
	/// </summary>
	public void HideGameGUI()
	{
		if (ExpBar != null)
		{
			NGUITools.SetActiveSelf(ExpBar.gameObject, false);
		}
		if (WaveButton != null)
		{
			NGUITools.SetActiveSelf(WaveButton.gameObject, false);
		}
		if (goalPanel != null)
		{
			NGUITools.SetActiveSelf(goalPanel.gameObject, false);
		}
		
		float duration = 0.2f;
		TweenPosition.Begin(LeftPanel.gameObject, duration, new Vector3(-780, 0, 0));
		TweenPosition.Begin(RightPanel.gameObject, duration, new Vector3(780, 0, 0));
	}
	
	public void ShowGameGUI()
	{
		if (ExpBar != null)
		{
			NGUITools.SetActiveSelf(ExpBar.gameObject, true);
		}
		if (WaveButton != null)
		{
			NGUITools.SetActiveSelf(WaveButton.gameObject, true);
		}
		// The goal panel comes back only if its label still holds text, so a cleared goal stays
		// hidden.
		if (goalPanel != null && goalPanelLabel != null && goalPanelLabel.text != string.Empty)
		{
			NGUITools.SetActiveSelf(goalPanel.gameObject, true);
		}
		
		TweenPosition.Begin(LeftPanel.gameObject, 0.1f, new Vector3(-480, 0, 0));
		TweenPosition.Begin(RightPanel.gameObject, 0.1f, new Vector3(480, 0, 0));
	}
	
	public void NotifyResourcesGathered()
	{
		foreach(var abilityButton in this.abilityButtons)
		{
			abilityButton.NotifyResourcesGathered();
		}
	}
	
	
	/// <summary>
	/// Before the game has started nothing is assigned. Afterwards the spell goes to the first
	/// button in list order that accepts it.
	/// </summary>
	public void SpellAdded(Spell spell)
	{
		Debug.Log("Spell added " + spell + " " + The.gameLogic.GameStarted);
		if (The.gameLogic.GameStarted)
		{
			foreach(var abilityButton in this.abilityButtons)
			{
				if (abilityButton.CanAssignSpell(spell))
				{
					abilityButton.AssignSpell(spell);
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Unlike SpellAdded, every matching button is notified, not only the first.
	/// </summary>
	public void SpellRemoved(Spell spell)
	{
		if (The.gameLogic.GameStarted)
		{
			foreach(var abilityButton in this.abilityButtons)
			{
				if (abilityButton.MatchSpell(spell))
				{
					abilityButton.RemovedSpell(spell);
				}
			}
		}
	}
	
	public void ActivateSpellButton(Spell spell)
	{
		if (The.gameLogic.GameStarted)
		{
			foreach(var abilityButton in this.abilityButtons)
			{
				if (abilityButton.MatchSpell(spell))
				{
					abilityButton.Activate();
				}
			}
		}
	}
	
	/// <summary>
	/// index counts from 0 in abilityButtons order; indexes past the end are ignored.
	/// </summary>
	public void ActivateSpellButton(int index)
	{
		if (The.gameLogic.GameStarted && this.abilityButtons.Count > index)
		{
			this.abilityButtons[index].Activate();
		}
	}


	public bool IsUnitInQueue(MonsterKind monster)
	{
		return false;
	}
	
	public float GetBottomPanelHeight()
	{
		return 100f;
	}
	
	/// <summary>
	/// Returns the first button in list order whose spell kind matches, or null when none does.
	/// </summary>
	public AbilityButtonXml GetMatchSpellKindButton(SpellKind spell)
	{
		foreach(var abilityButton in this.abilityButtons)
		{
			if (abilityButton.MatchSpellKind(spell))
			{
				return abilityButton;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Turns on the highlight of the SpawnHero button on the registered instance; StopHighlight
	/// turns it off.
	/// </summary>
	public static void StartHighlight()
	{
		NGUITools.SetActive(instance.GetMatchSpellKindButton(SpellKind.SpawnHero).highlight, true);
	}
	
	public static void StopHighlight()
	{
		NGUITools.SetActive(instance.GetMatchSpellKindButton(SpellKind.SpawnHero).highlight, false);
	}
	
	public AbilityButtonXml GetMatchMonsterKindButton(MonsterKind monster)
	{
		return null;
	}
	
	public void TierButtonBounce()
	{
		WaveButton.Bounce();
	}
	
	public void RemoveCinematicLines()
	{
		Debug.Log("Remove cinematic lines");
		ShowGameGUI();
	}
	
	public void AddCinematicLines(float slideTime)
	{
		Debug.Log("Adding cinematic lines");
		HideGameGUI();
	}

	/// <summary>
	/// Flips the panel's active state. ResizeScreen runs afterwards so the anchors and fullscreen
	/// icon are refreshed.
	/// </summary>
	public void ToggleVisibility()
	{
		NGUITools.SetActive(gameObject, !gameObject.activeSelf);
		ResizeScreen();
	}

	public void ClearGoal()
	{
		SetGoal(string.Empty);
	}
}
