/*
 * Runs the in-game interface for the local player. It reads back-button and key input, and it
 * casts spells either directly or through a coroutine that waits for a touch target. It also
 * tracks a UI status whose changes are pushed to the build buttons and panels. ManualAwake,
 * ManualStart and ManualUpdate are called from outside, and ManualStart must run before
 * ManualUpdate because it creates the message lists that ManualUpdate clears. Camera lock and
 * cinematic mode are depth-counted, and SetCameraScale can redirect rendering into a reduced
 * texture shown through a GUI texture.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public partial class UI : Script
{
    public Transform HeroAura;
    public Transform EnemyAura;
    internal Messages messages;
    internal Messages consoleMessages;
    StringBuilder consoleBuilder = new StringBuilder(256);

    UIStatus _uiStatus = UIStatus.Normal;

    internal UIStatus uiStatus
    {
        get { return _uiStatus; }
        // Assigning the current status again does nothing, so listeners hear only about real
        // transitions.
        set
        {
            if (_uiStatus != value)
            {
                _uiStatus = value;
                NotifyBuildingStatusChange();
            }
        }
    }

    /// <summary>
    /// Spell whose target CastTouchSpell is waiting for; its loop stops once this becomes null.
    /// </summary>
    internal Spell currentSpell;

    internal float CameraScale = 1f;

    internal bool CinematicMode;
    internal bool MinimapEnabled;
    public bool IsCameraLocked { get; private set; }

    internal Transform CurrentSelectedBuilding;
    internal Transform closestBuildingOrSlotLeft;
    internal Transform closestBuildingOrSlotRight;
    internal Transform firstBuildingOrSlot;
    internal Camera cameraFX;
    UITexture halfCameraTexture;

    internal RenderTexture RenderTexture;

    internal static float ScreenHeightInInches;
    internal static float ScreenSideAspect;
    internal static float PhoneK;
    internal static bool IsHiDef;
    internal static bool IsPhone;
    internal static float ButtonSizeY;
    internal static float ButtonSizePixels;

    /// <summary>
    /// Takes as effects camera the first child camera of the main camera whose culling mask
    /// contains the SpriteSheetFX bit. cameraFX stays null when none does, and later code checks
    /// for that.
    /// </summary>
    public void ManualAwake()
    {
        uiStatus = UIStatus.Normal;

        childCameras = Camera.main.GetComponentsInChildren<Camera>();
        var sfx = 1 << LayerMask.NameToLayer( "SpriteSheetFX" );
        Camera childWithSFX = null;
        foreach ( var c in childCameras )
        {
            if ( (c.cullingMask & sfx) == sfx )
            {
                childWithSFX = c;
                break;
            }
        }
        cameraFX = childWithSFX;
    }

    /// <summary>
    /// The message lists depend on the game style, so The.gameLogic must already exist here.
    /// </summary>
    public void ManualStart()
    {
        messages = new Messages(The.gameLogic.style);
        consoleMessages = new Messages(The.gameLogic.style);
        UpdateQualitySettings();

        RecalculateDpi();
    }

    /// <summary>
    /// A dpi of zero is treated as unknown and replaced by 100. Example: 1080 px at 400 dpi gives
    /// 2.7 inches, so PhoneK = (7 - 2.7) / 7 ≈ 0.61, and IsHiDef is false because the height is not
    /// above 3.5 inches. Screens 7 inches or taller give PhoneK 0.
    /// </summary>
    public static void RecalculateDpi()
    {
        float dpi = Screen.dpi;
        if ( dpi < 0.0001f )
        {
            dpi = 100;
        }

        ScreenHeightInInches = Screen.height/dpi;
        ScreenSideAspect = ((float)Screen.width)/Screen.height;
        PhoneK = Mathf.Clamp01( (7 - ScreenHeightInInches)/7 );
        IsHiDef = dpi > 200 && ScreenHeightInInches > 3.5f;
        IsPhone = false;
    }

    /// <summary>
    /// While popups are shown, messages are only marked as shown, not drawn. Otherwise the GUI
    /// matrix is set before drawing.
    /// </summary>
    void OnGUI()
    {
        if (IngamePopup.PopupsShown())
        {
            if (messages != null)
            {
                messages.SetShowed();
            }
            return;
        }
        GuiBase.SetGuiMatrix();
        if (messages != null)
        {
            messages.Draw();
        }
    }

    /// <summary>
    /// Static, so the default skin is assigned at most once per run, whatever the number of UI
    /// instances.
    /// </summary>
    static bool skinSet;

    public void SetSkin()
    {
        if (!skinSet)
        {
            skinSet = true;
            GUI.skin = The.gameLogic.DefaultSkin;
        }
    }

    /// <summary>
    /// Tries three outcomes in order. A spell already casting gets its in-cast activation, and a
    /// castable spell is targeted and cast. Otherwise the spell is queued in its container, and the
    /// queue's answer is returned.
    /// </summary>
    public bool TryCastSpell(Spell spell)
    {
        if (spell.IsCasting())
        {
            return spell.ActivateWhenCasting();
        }

        if (spell.CanCast() && TargetAndCast(spell))
        {
            return true;
        }
        return spell.spellContainer.Enqueue(spell);
    }

    public void CancelSpell(Spell spell)
    {
        spell.spellContainer.Cancel(spell);
    }

    public void Warning(string channel)
    {
        messages.Add(channel, MessageKind.SubCentred, channel, messageTime: 2);
    }

    /// <summary>
    /// Touch-input spells start the targeting coroutine unless one is already waiting for a target.
    /// Target-wanting spells ask the local hero's AI for a target. They return true whenever the
    /// hero exists, even if no target was found, and false without a hero. All other spells are
    /// cast directly.
    /// </summary>
    bool TargetAndCast(Spell spell)
    {
        if (spell.RequiresTouchInput != TouchInputKind.None)
        {
            if (uiStatus != UIStatus.WaitForSpellTarget)
            {
                Map.OnSpellActivated(spell.spellKind);
                StartCoroutine(CastTouchSpell(spell));
                return true;
            }
            Debug.Log("Already at target");
            return false;
        }

        if (spell.WantsTarget)
        {
            if (The.Players.Local.Hero != null)
            {
                Attackable target = The.Players.Local.Hero.attackable.ai.SearchTarget(spell);
                if (target != null)
                {
                    if (spell.IsInAngle(target.transform))
                    {
                        spell.Cast(target);
                    }
                    else
                    {
                        // A walking hero is not turned; the spell is queued anyway.
                        if (The.Players.Local.Hero.state != MonsterState.Walk)
                        {
                            The.Players.Local.Hero.StartLookAt( target.transform.position );
                        }
                        // Queued spells are dequeued in ProcessInput once the container stops
                        // casting.
                        The.Players.Local.Hero.SpellContainer.Enqueue(spell);
                    }
                }
                Map.OnSpellActivated(spell.spellKind);
                return true;
            }
            return false;
        }
        Map.OnSpellActivated(spell.spellKind);

        return spell.Cast();
    }

    /// <summary>
    /// The first Cast only has to succeed. The real target is gathered afterwards, one loop pass
    /// per frame, while the status is WaitForSpellTarget.
    /// </summary>
    IEnumerator CastTouchSpell(Spell spell)
    {
        if (!spell.Cast())
        {
            Debug.Log("!spell.Cast(null)");
            yield break;
        }

        uiStatus = UIStatus.WaitForSpellTarget;
        currentSpell = spell;
        currentSpell.Activated();
        // Cleared so that a target left over from an earlier spell cannot reach AllowAction.
        currentSpellTarget = null;

        // Keeps waiting while the spell is still current, its action not yet allowed, and the
        // caster check passing.
        for(;currentSpell != null && !currentSpell.ActionIsAllowed && currentSpell.CheckCaster(false);) {
            InputManager.Touch currentSpellTouch = null;
            // Finds the touch already claimed for the spell; if several are claimed, the last one
            // listed wins.
            foreach (var touch in The.gameLogic.inputManager.Touches)
            {
                if (touch.usage == TouchUsage.Spell)
                {
                    currentSpellTouch = touch;
                }
            }
            bool targetSelected = false;
            foreach (var touch in The.gameLogic.inputManager.Touches)
            {
                if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved)
                {
                    if (IsSpellTargetArea( touch.position ) && !IsOnGuiElement(touch.position))
                    {
                        // Only the claimed touch, or any touch when none is claimed, may supply
                        // the target. A claimed touch that fails to give one is released back to
                        // Free.
                        if ((currentSpellTouch == touch || currentSpellTouch == null) && ProcessTouchInput(spell, touch.position))
                        {
                            touch.usage = TouchUsage.Spell;
                        }
                        else if (touch.usage == TouchUsage.Spell)
                        {
                            touch.usage = TouchUsage.Free;
                        }
                    }
                }
                // The target counts as chosen only when a spell-owned touch is in the phase the
                // spell's config requires. This check also covers touches whose phase skipped the
                // block above.
                if (currentSpell.config.RequiredTouchPhase == touch.phase && touch.usage == TouchUsage.Spell)
                {
                    targetSelected = true;
                    break;
                }
            }
            if (targetSelected)
                break;
            yield return null;
        }
        // The status returns to Normal however the loop ended. AllowAction runs only if the spell
        // is still current and unallowed, and it gets the last Attackable target, which is null
        // for the other input kinds.
        uiStatus = UIStatus.Normal;
        if (currentSpell != null && !currentSpell.ActionIsAllowed) {
            currentSpell.AllowAction(currentSpellTarget);
        }
    }

    /// <summary>
    /// Returns whether the touch gave a usable target. GraphPosition takes the first returned point
    /// whose edge allows touch spells and which the spell accepts. Attackable picks the best target
    /// near the ray, passing 3, and needs it in range and vision. Unknown kinds throw.
    /// </summary>
    bool ProcessTouchInput(Spell spell, Vector2 position)
    {
        switch (spell.RequiresTouchInput)
        {
            case TouchInputKind.None:
                break;
            case TouchInputKind.AbsolutePosition:
                spell.ProcessScreenTouchInput(position);
                return true;
            case TouchInputKind.GraphPosition:
                var nearestPositions = The.AllGraph.GetNearesetPositionToRay(The.camera.ScreenPointToRay(position), Vector3.zero, float.PositiveInfinity);
                foreach (var p in nearestPositions)
                {
                    var pos = p.Key;
                    if (pos.Edge.AllowTouchSpells && spell.ProcessGraphTouchInput(p.Key))
                    {
                        return true;
                    }
                }
                return false;
            case TouchInputKind.Attackable:
                currentSpellTarget = spell.GetBestAttackableNearRay(The.camera.ScreenPointToRay(position), 3);
                return currentSpellTarget != null && spell.IsInRangeAndVision(currentSpellTarget);
            default:
                throw new System.Exception("Unsupported RequiresTouchInput " + spell.RequiresTouchInput);
        }
        return false;
    }

    /// <summary>
    /// Set only by Attackable targeting and read when the touch spell finishes.
    /// </summary>
    Attackable currentSpellTarget;

    /// <summary>
    /// The back button leaves building mode and is ignored during a popup. Otherwise it resets the
    /// status when a dialog is open, or toggles the in-game menu when no end, pre-win, resurrect or
    /// popup state holds.
    /// </summary>
    void ProcessInput()
    {
        if (Utils.BackButtonWasPressed())
        {
            switch (uiStatus)
            {
                case UIStatus.BuildingMode:
                    uiStatus = UIStatus.Normal;
                    break;
                case UIStatus.Popup:
                    break;
                default:
                    if ( !The.gameLogic.dialog.IsAny() )
                    {
                        if ( !The.gameLogic.GameEnded && !The.gameLogic.PreWinCalled && !The.gameLogic.ResurrectWindowCalled && !IngamePopup.PopupsShown() )
                            The.gameLogic.gui.ToggleIngameMenu();
                    }
                    else
                    {
                        uiStatus = UIStatus.Normal;
                    }
                    break;
            }
        }
        // This is a negated condition: the menu toggles only when Pause was pressed and none of
        // the end-game, pre-win or resurrect flags is set.
        if ( !(The.gameLogic.GameEnded || The.gameLogic.PreWinCalled || The.gameLogic.ResurrectWindowCalled || !cInput.GetKeyDown( "Pause" ) ) )
            The.gameLogic.gui.ToggleIngameMenu();
        if ( cInput.GetKeyDown( "BuildingMode" ) )
        {
            The.ui.ToggleBuildingStatus();
        }

        if ( cInput.GetKeyDown( "EquipmentScreenMode" ) )
        {
            BottomPanel.GetInstance().ToggleEquipment();
        }

        if (Utils.GetKeyDown(KeyCode.Insert))
        {
            GlobalSetup.ShowLog = ! GlobalSetup.ShowLog;
            The.gameLogic.gui.logButton.UpdateVisibility();
        }


        if (Utils.GetKeyDown(KeyCode.Space))
        {
            The.gameLogic.waves.AllowNextWave();
        }
        The.gameLogic.Cheats();

        // Queued spells are retried one per frame, and only when the container is not casting.
        // This still happens while player input is blocked.
        if (The.Players.Local.Hero != null && The.Players.Local.Hero.ai.enabled)
        {
            if (!InputIsBlocked())
                The.Players.Local.ProcessInput();

            if (!The.Players.Local.Hero.SpellContainer.IsCasting())
            {
                var spell = The.Players.Local.Hero.SpellContainer.Dequeue();
                if (spell != null)
                {
                    TryCastSpell(spell);
                }
            }
        }
    }

    internal void ToggleBuildingStatus()
      {
          if ( uiStatus == UIStatus.BuildingMode )
          {
              uiStatus = UIStatus.Normal;
          }
          else
          {
              uiStatus = UIStatus.BuildingMode;
          }
      }

    /// <summary>
    /// Pushes the current status to every small upgrade button and build panel.
    /// </summary>
    internal void NotifyBuildingStatusChange()
    {
        foreach (var buildButton in The.gameLogic.gui.smallUpgradeButtons)
        {
            buildButton.NotifyBuildingStatusChange(uiStatus);
        }
        foreach (var buildPanel in The.gameLogic.gui.smallBuildPanels)
        {
            buildPanel.NotifyBuildingStatusChange(uiStatus);
        }
    }

    /// <summary>
    /// Because &amp;&amp; binds tighter than ||, two clauses pass regardless of UI status, area or
    /// GUI hits. One is a touch already owned by this usage. The other is a spell touch within 5%
    /// of a side edge, below 96 or above 1824 px on a 1920 px screen. A hit on a CustomTouch
    /// collider claims the touch and refuses it. Only Free touches are re-tagged with the usage.
    /// </summary>
    bool CanUseTouchForMove( InputManager.Touch touch, TouchUsage usage)
    {
        var canMove = uiStatus == UIStatus.Normal || uiStatus == UIStatus.BuildingMode || uiStatus == UIStatus.WaitForSpellTarget;
        if ( canMove && IsHeroMoveArea( touch.position ) && !IsOnGuiElement(touch.position)
            && (touch.type == TouchType.None || touch.type == TouchType.MouseLeft) && touch.usage == TouchUsage.Free
            || touch.usage == usage || (touch.usage == TouchUsage.Spell && (touch.position.x < Screen.width*0.05f || touch.position.x > Screen.width*0.95f)))
        {
            Ray ray = The.camera.ScreenPointToRay(SdUtils.ScreenToCamera(touch.position));
            RaycastHit hit;
            if ( Physics.Raycast(ray, out hit) && hit.collider.gameObject.tag == "CustomTouch" )
            {
                InputManager.SetTouchUsage(touch, TouchUsage.CustomTouch );
                return false;
            }
            if ( touch.usage == TouchUsage.Free )
            {
                InputManager.SetTouchUsage( touch, usage );
            }
            return true;
        }
        return false;
    }

    void ProcessHeroShoot()
    {
        // Each qualifying touch calls ShootHero, so two such touches shoot twice in one frame.
        foreach (var touch in The.gameLogic.inputManager.Touches)
        {
            if (CanUseTouchForMove(touch, TouchUsage.HeroShoot ))
            {
                The.Players.Local.ShootHero();
            }
        }
    }

    /// <summary>
    /// Any collider hit by a default raycast from the GUI camera counts as a GUI element.
    /// </summary>
    public bool IsOnGuiElement(Vector3 position)
    {
        Ray ray = GuiBase.GuiCamera.ScreenPointToRay(position);
        RaycastHit hit;
        if ( Physics.Raycast( ray, out hit) )
        {
            return true;
        }
        return false;
    }

    static Dictionary<string, int> xm;

    public static bool IsSpellTargetArea( Vector2 screenPosition )
    {
        // The pixel position is converted first, then tested against the game camera's rect, so
        // touches outside that area are rejected.
        var p = Utils.PixelToScreen(screenPosition);
        return The.camera.rect.Contains(p);
        
    }

    public static bool IsHeroMoveArea( Vector2 screenPosition )
    {
        return IsSpellTargetArea(screenPosition);
    }

    /// <summary>
    /// Logs an error and returns null when the shader is missing.
    /// </summary>
    Shader FindShader(string name)
    {
        var shader = Shader.Find(name);
        if (shader == null)
        {
            Debug.LogError(string.Format("Cannot find shader {0}", name));
        }
        return shader;
    }

    /// <summary>
    /// Name tables from a shader name to its replacement. They are many-to-one; for example,
    /// Diffuse and Unlit/Texture both map to Monster/Diffuse.
    /// </summary>
    Dictionary<string, string> TransparentMonsterShaderNames = new Dictionary<string, string>
    {
        {"Mobile/Bumped Diffuse", "Monster/Bumped Diffuse"},
        {"Mobile/Bumped Specular", "Monster/Bumped Specular"},
        {"Diffuse", "Monster/Diffuse"},
        {"Mobile/2Sided", "Monster/2Sided"},
        {"Unlit/Texture", "Monster/Diffuse"},

        {"Bumped Diffuse", "Monster/Bumped Diffuse"},
        {"Bumped Specular", "Monster/Bumped Specular"},
        {"Transparent/Diffuse", "Monster/Transparent Diffuse"}
    };

    /// <summary>
    /// At mobile quality, lit diffuse and bumped shaders all map to Unlit/Texture.
    /// </summary>
    Dictionary<string, string> MobileMonsterShaderNames = new Dictionary<string, string>
    {
        {"Mobile/Bumped Diffuse", "Unlit/Texture"},
        {"Mobile/Diffuse", "Unlit/Texture"},
        {"Diffuse", "Unlit/Texture"},

        {"Bumped Diffuse", "Unlit/Texture"},
        {"Bumped Specular", "Unlit/Texture"}
    };

    Dictionary<string, string> PlatformMonsterShaderNames = new Dictionary<string, string> {};

    Dictionary<string, string> MobileTileShaderNames = new Dictionary<string, string>
    {
        {"Transparent/Diffuse", "Unlit/Transparent"},
        {"Diffuse", "Unlit/Texture"}
    };

    internal Dictionary<Shader, Shader> TransparentMonsterShaders = new Dictionary<Shader, Shader>();
    internal Dictionary<Shader, Shader> TransparentMonsterShadersInversed = new Dictionary<Shader, Shader>();
    internal Dictionary<Shader, Shader> MobileMonsterShaders = new Dictionary<Shader, Shader>();
    internal Dictionary<Shader, Shader> PlatformMonsterShaders = new Dictionary<Shader, Shader>();
    internal Dictionary<Shader, Shader> MobileMonsterShadersInversed = new Dictionary<Shader, Shader>();
    internal Dictionary<Shader, Shader> MobileTileShaders = new Dictionary<Shader, Shader>();

    Shader UnlitTextureShader;

    /// <summary>
    /// Always the inverse of AllowTransaparency, so it is true below Good quality.
    /// </summary>
    public static bool UseMobileShader
    {
        get { return !AllowTransaparency; }
    }

    public static bool AllowTransaparency
    {
        get { return QualityDetection.IsAtleast(Quality.Good); }
    }

    public void OnResizeScreen()
    {
        QualityDetection.AutoChooseQualityLevel();
        RecalculateDpi();
    }

    /// <summary>
    /// Depth-counted: only the 0-to-1 lock sets IsCameraLocked, and only the unlock back to 0
    /// clears it. Extra locks are logged but still counted, so each needs its own unlock. After a
    /// surplus unlock leaves the depth at -1, the next lock only returns it to 0 without locking.
    /// </summary>
    public void LockCamera()
    {
        if ( cameraLockDepth == 0 )
        {
            IsCameraLocked = true;
        }
        cameraLockDepth++;
        if (cameraLockDepth > 1)
        {
            Debug.LogError("Too many LockCamera");
        }
    }

    public void UnlockCamera()
    {
        cameraLockDepth--;
        if (cameraLockDepth == 0)
        {
            IsCameraLocked = false;
        }
        if (cameraLockDepth < 0)
        {
            Debug.LogError("Too many UnlockCamera");
        }
    }

    int cameraLockDepth;

    Camera[] childCameras;

    AccumulatedNumber experienceText;

	/// <summary>
	/// Runs only at Good quality or above and dereferences the local hero. A live number absorbs
	/// new damage and moves with the hero. An expired or missing one is replaced by a new spawn,
	/// and the damage is dropped if the spawn returns null.
	/// </summary>
	public void AccumulateExperienceText ( float totalDamage )
	{
		if ( QualityDetection.IsAtleast ( Quality.Good ) )
		{
            // Places the number 0.5 above the hero's health bar offset.
            Vector3 pos = The.Players.Local.Hero.transform.position + The.Players.Local.Hero.config.UnitLevelConfig.HealthBarOffset + new Vector3(0,0.5f);
            if (experienceText == null || experienceText.IsExpired())
            {
                TextAnimation textAnimation = GuiBase.SpawnExpText( pos );
                if (textAnimation != null)
                {
                    experienceText = textAnimation.GetComponent<AccumulatedNumber>();
                    experienceText.Add(totalDamage);
                }
            }
            else
            {
                experienceText.Add(totalDamage);
                experienceText.UpdatePosition(pos);
            }
        }
	}

    int cinematicDepth;


	/// <summary>
	/// Depth-counted like the camera lock. Only the first start, from 0 to 1, enters cinematic
	/// mode, and only the stop that returns to 0 leaves it. For example, start, start, stop stays
	/// cinematic until a second stop.
	/// </summary>
	public void SetCinematicMode ( bool start, bool instant=false )
	{
        if (start && cinematicDepth == 0)
        {
            The.ui.CinematicMode = true;
            The.gameLogic.gui.cinematic.AddCinematicLines(instant);
            The.gameLogic.gui.HideGameGUI();
            SetCameraScale(CameraScale);
            if (The.Players.Local.Hero != null)
            {
                The.Players.Local.Hero.StopMove();
            }
        }
        if (start)
        {
            cinematicDepth++;
        }
        else
        {
            cinematicDepth--;
        }
        if (!start && cinematicDepth == 0)
        {
            The.ui.CinematicMode = false;
            The.gameLogic.gui.cinematic.RemoveCinematicLines();
            The.gameLogic.gui.ShowGameGUI();
            SetCameraScale(CameraScale);
        }
    }

    /// <summary>
    /// Sets CinematicMode directly, bypassing the depth count, the lines and the GUI hiding.
    /// </summary>
    public bool AllowHeroMove
    {
        get
        {
            return !The.ui.CinematicMode;
        }
        set
        {
            The.ui.CinematicMode = !value;
        }
    }


    /// <summary>
    /// Real-time timer, so console refreshes keep their pace under a changed time scale.
    /// </summary>
    RealTimer UpdateConsole = new RealTimer();



    /// <summary>
    /// Messages are cleared each frame before input runs, so only messages added this frame reach
    /// OnGUI.
    /// </summary>
    public void ManualUpdate()
    {
        messages.Clear();
        consoleMessages.Clear();
        DrawConsole();

        ProcessInput();
    }

    /// <summary>
    /// Refreshes at most every 0.25 s of real time, and only when the console is needed. A
    /// time-scale line is added only when the scale differs from 1 by more than 0.0001, such as
    /// 0.5.
    /// </summary>
    void DrawConsole()
    {

        if ( UpdateConsole.IsEnded() && GameLogic.NeedConsole )
        {
            UpdateConsole = new RealTimer(0.25f);
            consoleBuilder.Length = 0;
            consoleBuilder.AppendFormatLine("FPS {0} {1}", The.gameLogic.fps.stringFPS, QualityDetection.GetLevel());
            if (Math.Abs(Time.timeScale - 1) > 0.0001f)
            {
                consoleBuilder.AppendFormatLine("Time Scale {0}", Time.timeScale);
            }
            consoleMessages.DrawCosole(consoleBuilder);
            The.gameLogic.gui.SetLogText(consoleBuilder.ToString());
        }
    }

    /// <summary>
    /// The check reads messages but the add uses consoleMessages; ManualStart creates both
    /// together. An empty channel makes the message text its own channel.
    /// </summary>
    static internal void Log(string message, string channel = "", bool debug = true)
    {
        if ( The.ui != null && The.ui.messages != null )
        {
            The.ui.consoleMessages.Add(message, MessageKind.Tool, channel != string.Empty ? channel : message);
        }
        if (debug)
        {
            Debug.Log (message);
        }
    }

    /// <summary>
    /// Unlike Log, it needs The.ui and its console list to exist.
    /// </summary>
    static internal void LogTool(string message)
    {
        The.ui.consoleMessages.Add(message, MessageKind.Tool, string.Empty, 0);
    }

    /// <summary>
    /// A null or empty key clears the goal. Otherwise the key is localized, then formatted with
    /// args, and the goal is shown at once.
    /// </summary>
    public void SetInstantGoal(string message, params object[] args)
    {
        if (string.IsNullOrEmpty(message))
        {
            ClearGoal();
        }
        else
        {
            BottomPanel.GetInstance().SetGoal(string.Format(Localization.Get(message), args), true);
        }
    }

    public void ClearGoal()
    {
        BottomPanel.GetInstance().ClearGoal();
    }

    public void SetGoal(string message, params object[] args)
    {
        if (string.IsNullOrEmpty(message))
        {
            ClearGoal();
        }
        else
        {
            BottomPanel.GetInstance().SetGoal(string.Format(Localization.Get(message), args));
        }
    }

    /// <summary>
    /// Used as given, with no localization and no clearing on an empty string.
    /// </summary>
    public void SetGoalUntranslated(string message, bool instant = false)
    {
        BottomPanel.GetInstance().SetGoal(message, instant);
    }

    public void SetGoalTemp(string tmpMessage, bool bounce = true)
    {
        BottomPanel.GetInstance().SetGoalTemp(tmpMessage, bounce);
    }

    /// <summary>
    /// The current texture and GUI quad are rebuilt only on a real change. For example, 1920x1080
    /// at scale 2 renders into a 960x540 texture with a 24-bit depth buffer, shown full-screen by a
    /// UITexture under the GUI camera. A scale of 1 or less renders straight to the screen. With
    /// cinematic enabled, the effects camera also draws straight to the screen.
    /// </summary>
    public void SetCameraScale(float scale)
    {
        if (CameraScale == scale)
        {
            return;
        }
        CameraScale = scale;
        if (RenderTexture != null)
        {
            RenderTexture.Release();
            RenderTexture = null;
        }
        if (halfCameraTexture != null)
        {
            NGUITools.Destroy(halfCameraTexture.gameObject);
            halfCameraTexture = null;
        }
        if (scale > 1)
        {
            RenderTexture = new RenderTexture( (int)(Screen.width / scale), (int)(Screen.height / scale), 24);
            RenderTexture.name = "RenderTexture";
            The.camera.targetTexture = RenderTexture;
            if (cameraFX != null)
            {
                cameraFX.targetTexture = RenderTexture;
            }
            halfCameraTexture = NGUITools.AddChild<UITexture>(GuiBase.GuiCamera.gameObject);
            halfCameraTexture.mainTexture = RenderTexture;
            halfCameraTexture.transform.localPosition = new Vector2( 0, 0 );
            halfCameraTexture.transform.localScale = new Vector2( Screen.width, Screen.height );
            if (The.gameLogic.gui.cinematic.cinematicEnabled && cameraFX != null)
            {
                cameraFX.targetTexture = null;
            }
        }
        else
        {
            The.camera.targetTexture = null;
            if (cameraFX != null)
            {
                cameraFX.targetTexture = null;
            }
        }
    }

    public static bool IsMinimapArea(Vector2 screenPosition)
    {
        return false;
    }

    /// <summary>
    /// While tutorial blocking has an animation playing, only the animated object is allowed;
    /// everything else is blocked.
    /// </summary>
    public bool GuiElementIsBlocked(GameObject go)
    {
        // allow already animated object, allow nothing else.
        if (The.gameLogic.gui.inputBlockedByTutorial && The.gameLogic.gui.IsSomethingAnimated())
        {
            if (go != The.gameLogic.gui.GetCurrentAnimatedObject())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// ProcessInput uses this to skip player input, but queued spells still get cast.
    /// </summary>
    public static bool InputIsBlocked()
    {
        return The.ui.CinematicMode || (The.gameLogic.gui.inputBlockedByTutorial && The.gameLogic.gui.IsSomethingAnimated());
    }
}
