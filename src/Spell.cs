/*
 * Base Unity component for casting one spell. Cast checks the caster, readiness, ammo and cost,
 * charges resources, enters Casting and starts the coroutine chain WaitAndAction, then
 * SpellAction, then DoCooldown. That chain waits out the cast time, applies the subclass Effect
 * and returns the spell to Idle once its cooldown has passed. Ready times are kept in this spell's
 * own field or in the SpellContainer per cooldown group, alongside a Global group kept in the
 * container. ManualStart must run before use, and config must already be set, because SetPlayer
 * reads config.Kind. Every state change goes through the spellState setter, which notifies the
 * animator and the listener.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

public abstract class Spell: MonoBehaviour {
	public string animationName;
	public string eventName = "HitEvent";
	public string animationEventName;
	public bool AllowWithoutCaster;
	/// <summary>
	/// Backing field written only by the spellState setter, so every change raises
	/// SpellStateChanged.
	/// </summary>
	private SpellState _spellState;
	//run-in-game fields, initialized with manual start
	internal Attackable caster;
	internal PlayerClass player;
	internal SpellPrefabConfig prefabConfig;
	internal SpellLevelConfig config;
	internal SpellContainer spellContainer;
	internal Monster monster;
	internal MobAnimator animator;
	internal ISpellListener listener;
	public List<PlayerClass> TargetPlayers;

	/// <summary>
	/// Time at which the cast-time wait finished; DoCooldown measures the cooldown from it, sets it
	/// to now if null and clears it back to null when the wait ends.
	/// </summary>
	protected float? CastTimeEnded;
	/// <summary>
	/// Absolute ready time on the Time.time scale, used only when the cooldown group is None;
	/// NegativeInfinity means ready at once.
	/// </summary>
	protected float delayTillNextAttack = float.NegativeInfinity;
	/// <summary>
	/// Frame of the previous Cast call; -1 so the first call is never treated as coming on the
	/// frame right after another.
	/// </summary>
	private int lastCastFrame = -1;

	//spell info
	internal abstract bool IsBetterTarget(Attackable a, Attackable b);

	//engine methods
	protected Spell() {
	}

	public int CastCount {
		get;
		protected set;
	}

	public virtual TouchInputKind RequiresTouchInput {
		get {
			return TouchInputKind.None;
		}
	}

	/// <summary>
	/// Resets the spell to Idle with no pending cooldown and rebuilds TargetPlayers; the list is
	/// created before SetPlayer fills it.
	/// </summary>
	public virtual void ManualStart(SpellContainer spellContainer, PlayerClass player, Attackable caster, MobAnimator animator) {
		this.spellContainer = spellContainer;
		this.caster = caster;
		this.animator = animator;
		this.monster = (caster == null ? null : caster.monster);
		spellState = SpellState.Idle;
		delayTillNextAttack = float.NegativeInfinity;
		TargetPlayers = new List<PlayerClass>();
		SetPlayer(player);
	}

	/// <summary>
	/// Ready time is the later of the global time and either the own field or the group time, e.g.
	/// global 10.2 and group 12 give 12. Any write also pushes the global time to now +
	/// GlobalCooldown.
	/// </summary>
	public virtual float NextAttackTime {
		get {
			float globalDelay = spellContainer.GetDelayTillNextAttack(SpellCooldownGroup.Global);
			if (config.ColldownGroup == SpellCooldownGroup.None) {
				return Mathf.Max(globalDelay, delayTillNextAttack);
			}
			return Mathf.Max(globalDelay, spellContainer.GetDelayTillNextAttack(config.ColldownGroup));
		}
		set {
			if (config.ColldownGroup == SpellCooldownGroup.None) {
				delayTillNextAttack = value;
			} else {
				spellContainer.SetDelayTillNextAttack(config.ColldownGroup, value);
			}
			SetNextGlobalAttackTime(Time.time + config.GlobalCooldown);
		}
	}

	internal SpellState spellState {
		get {
			return _spellState;
		}
		//sets by utils - changing without utils will break all logic of state changing
		set {
			if (value != _spellState) {
				SpellStateChanged(_spellState, value);
				this._spellState = value;
			}
		}
	}

	/// <summary>
	/// Rounds the remaining time up, e.g. 2.1 s left gives 3; clamped at 0 and always 0 outside
	/// Cooldown and Researching.
	/// </summary>
	public int GetCooldownSeconds() {
		if (spellState == SpellState.Cooldown || spellState == SpellState.Researching) {
			return Mathf.Max(0, (int) Mathf.Ceil(NextAttackTime - Time.time));
		}
		return 0;
	}

	/// <summary>
	/// Fraction of the visual cooldown still left, clamped to 0..1.
	/// </summary>
	public float GetCooldownPercent() {
		if (spellState == SpellState.Cooldown || spellState == SpellState.Researching) {
			return Mathf.Clamp01((NextAttackTime - Time.time) / VisualCooldownSize);
		}
		return 0;
	}

	public void SetNextGlobalAttackTime(float attackTime) {
		spellContainer.SetDelayTillNextAttack(SpellCooldownGroup.Global, attackTime);
	}
	public virtual SpellKind spellKind {
		get {
			return prefabConfig.SpellKind;
		}
	}
	public virtual SpellKind animatorSpellKind {
		get {
			return prefabConfig.SpellKind;
		}
	}

	/// <summary>
	/// Length of the cooldown as measured when DoCooldown started; used as the denominator in
	/// GetCooldownPercent.
	/// </summary>
	internal float VisualCooldownSize {
		get;
		set;
	}

	/// <summary>
	/// Time carried between Cast calls on consecutive frames, used to fire extra casts when more
	/// time passed than one cast cycle.
	/// </summary>
	private float AutoFireAccumulator;

	private float lastCastTime = 0;

	/// <summary>
	/// Each loop pass rechecks and charges for one cast. On consecutive-frame calls the first pass
	/// adds (elapsed - cycle) to the accumulator, and every full cycle stored fires one more cast,
	/// up to 5 extra. Example: cycle 0.1 + 0.1 = 0.2 and 0.5 s elapsed add 0.3, so one extra cast
	/// is made and 0.1 is left. A false return on a later pass can follow casts that already
	/// happened.
	/// </summary>
	public bool Cast(Attackable target = null, bool consumeResources=true, bool automatic = false) {
		var triggeredCastsCount = 0;
		//special case for full auto-firing
		var lastCastTmp = lastCastFrame + 1 == Time.frameCount;
		lastCastFrame = Time.frameCount;
		// The local copy keeps the previous call time before the field is updated for this call.
		var lastCastTime = this.lastCastTime;
		this.lastCastTime = Time.time;
		while (true) {
			if (!CheckCaster(automatic) || !CanCastIgnoringMoneyCheck() || (consumeResources && !HaveMoneyToCast())) {
				return false;
			}
			if (UseAmmo() && monster.ammoCount <= 0) {
				return false;
			}
			// Consume checks caster energy and then charges the player, so a false result here
			// ends the cast without any state change.
			if (consumeResources && !Consume(this.CastCost)) {
				return false;
			}
			if (monster != null && monster.IsHero && monster.attackable.player == The.Players.Local) {
				StatisticCollector.SpellCast(animatorSpellKind, this);
			}
			if (listener != null) {
				listener.AnimatePrice(CastCost);
			}
			spellState = SpellState.Casting;
			// Spells that need touch input wait for AllowAction unless the player is
			// computer-controlled.
			ActionIsAllowed = (RequiresTouchInput == TouchInputKind.None || this.player.Control == PlayerControl.Computer);

			PredictTarget(target);
			// When the action cannot start, resources are already charged and the state is
			// Casting; AllowAction or Cancel moves it on from there.
			if (ActionIsAllowed && CanContinueCast(target)) {
				StartCoroutine(WaitAndAction(target));
			} else {
				ActionIsAllowed = false;
			}
			if (lastCastTmp && triggeredCastsCount < 5) {
				var delta = Time.time - lastCastTime;
				var castTime = config.CastTime +  config.CooldownDelay;
				if (triggeredCastsCount == 0) {
					AutoFireAccumulator += delta - castTime;
				}
				if (AutoFireAccumulator > castTime) {
					triggeredCastsCount++;
					AutoFireAccumulator -= castTime;
					// Resets the cooldown to now so the next pass clears the idle check in
					// CanCastIgnoringMoneyCheck; the global cooldown is reset to now as well.
					if (config.ColldownGroup == SpellCooldownGroup.None) {
						delayTillNextAttack = Time.time;
					} else {
						spellContainer.SetDelayTillNextAttack(config.ColldownGroup, Time.time);
					}
					SetNextGlobalAttackTime(Time.time);
					continue;
				}
			} else {
				AutoFireAccumulator = 0;
			}
			return true;
		}
	}

	public bool ActionIsAllowed {
		get;
		protected set;
	}

	public virtual GameResources CastCost {
		get {
			return config.CastCost;
		}
	}

	/// <summary>
	/// A spell with no caster passes only when AllowWithoutCaster is set and RequiresCaster is
	/// false; otherwise the caster must be alive.
	/// </summary>
	public virtual bool CheckCaster(bool isAutomatic = false) {
		return (AllowWithoutCaster && !RequiresCaster) || Attackable.IsAlive(caster);
	}

	/// <summary>
	/// The energy test allows 0.0001 of float slack, so 9.99995 energy covers a cost of 10. Energy
	/// is taken from the caster only after player.Consume succeeds, and an energy cost with no
	/// caster throws at that point.
	/// </summary>
	private bool Consume(GameResources requirements) {
		if (requirements[ResourceType.Energy] != 0 && caster != null && caster.Energy + 0.0001f < requirements[ResourceType.Energy]) {
			return false;
		}
		if (player.Consume(requirements)) {
			if (requirements[ResourceType.Energy] != 0) {
				if (caster != null) {
					caster.ConsumeEnergy(requirements[ResourceType.Energy]);
				} else {
					throw new System.Exception("No caster, but requiers energy " + this);
				}
			}
			return true;
		}
		return false;
	}

	//graphics
	//is must be same as Effect point for spells with const attack/stop attack durations
	public abstract bool WantsTarget {
		get;
	}

	protected virtual void PredictTarget(Attackable somtTarget) {
	}

	protected virtual void UnpredictTarget(Attackable someTarget) {
	}

	public virtual void UnpredictAllTargets() {
	}

	public abstract bool RequiresCaster {
		get;
	}

	/// <summary>
	/// Stops movement unless CanWalkAndCast, faces the target and blocks the container's next spell
	/// until StopShooting allows it again.
	/// </summary>
	protected void SetStateAndStartAnimation(Attackable target) {
		if (monster != null) {
			if (!config.CanWalkAndCast) {
				monster.StopMove();
			}
			monster.SetState(MonsterState.Casting);
			if (target != null) {
				monster.StartLookAt(target.transform.position);
			}
		}
		StartSpellAnimation();
		spellContainer.AllowNextSpell = false;
	}

	protected virtual void StartSpellAnimation() {
		if (animator != null) {
			animator.Casting(animatorSpellKind, true);
		}
	}

	/// <summary>
	/// The target is checked again after the cast time because it may have died or left range
	/// during the wait; a failed check cancels the cast.
	/// </summary>
	private IEnumerator WaitAndAction(Attackable target) {
		SetStateAndStartAnimation(target);
		if (HasCastTime) {
			yield return new WaitForSeconds(CastTime);
		}
		CastTimeEnded = Time.time;
		if (!CanContinueCast(target)){
			Cancel();
			yield break;
		}
		yield return StartCoroutine(SpellAction(target));
	}

	/// <summary>
	/// Polls once per frame until the animator reports the event; there is no timeout.
	/// </summary>
	IEnumerator WaitForAnimationEvent(string animationEvent) {
		while (!animator.GetEvent(animationEvent)) {
			yield return null;
		}
	}

	public virtual float CastTime {
		get {
			return config.CastTime;
		}
	}

	/// <summary>
	/// Cast times of 0.0001 or less count as instant, so no WaitForSeconds is yielded.
	/// </summary>
	protected virtual bool HasCastTime {
		get {
			return config.CastTime > 0.0001f;
		}
	}

	/// <summary>
	/// Spells that do not want a target need only a valid caster.
	/// </summary>
	protected virtual bool CanContinueCast(Attackable target) {
		return CheckCaster(false) && (!WantsTarget || (Attackable.IsAlive(target) && IsInRangeAndVision(target)));
	}

	protected internal abstract void Effect(Vector3 casterPosition, Vector3 targetPosition, Attackable theTarget);

	/// <summary>
	/// The state and caster checks run only when there is a caster; without one the effect plays at
	/// Vector3.zero positions.
	/// </summary>
	protected virtual IEnumerator SpellAction(Attackable target) {
		if (spellState != SpellState.Casting && caster != null)
		{
			UnpredictTarget(target);
			StopShooting();
			yield break;
		}
		if (caster != null) {
			if (caster.gameObject == null || !caster.IsAlive()) {
				UnpredictTarget(target);
				StopShooting();
				yield break;
			}
		}
		//show stop attack
		DoEffectWithAnimation(target, caster != null ? caster.transform.position : Vector3.zero, target != null ? target.Position : Vector3.zero);
		if (caster != null) {
			prefabConfig.attackSound.Play(caster.transform.position);
		}

		yield return StartCoroutine(DoCooldown());
	}

	/// <summary>
	/// Cooldown runs from the end of the cast time: cast ended at 10.0 with cooldown 1.5 gives
	/// 11.5, and if this runs at 10.2 VisualCooldownSize is 1.3. The wait polls every 0.5 s and
	/// rereads NextAttackTime, so Speedup or other writes change its length. The state returns to
	/// Idle only if IsIdle holds at the end; otherwise it stays Cooldown.
	/// </summary>
	protected IEnumerator DoCooldown(float? cooldown = null, bool withGlobalCooldown = true, bool actionEndedOk = true) {		
		// Counted for every call, including cancels and research.
		CastCount++;

		if (cooldown == null) {
			cooldown = config.CooldownDelay;
		}
		if (CastTimeEnded == null) {
			CastTimeEnded = Time.time;
		}

		spellState = SpellState.Cooldown;
		var next = CastTimeEnded.Value + cooldown.Value;
		NextAttackTime = next;

		VisualCooldownSize = next - Time.time;

		StartCoroutine(StopShootingRoutine(withGlobalCooldown));

		var leftCooldown = next - Time.time;
		if (leftCooldown > 0.0001f) {
			while (NextAttackTime > Time.time + 0.5f) {
				yield return new WaitForSeconds(0.5f);
			}
			if (NextAttackTime > Time.time) {
				yield return new WaitForSeconds(NextAttackTime - Time.time);
			}
		}
		CastTimeEnded = null;
		if (IsIdle()) {
			StopShooting();
			spellState = SpellState.Idle;
		}
	}

	/// <summary>
	/// Delays the end of the shooting animation, and the unblocking of other spells, by the global
	/// cooldown when asked; Cancel asks for no delay.
	/// </summary>
	protected IEnumerator StopShootingRoutine(bool withGlobalCooldown) {
		if (withGlobalCooldown && config.GlobalCooldown > 0.0001f) {
			yield return new WaitForSeconds(config.GlobalCooldown);
		}
		StopShooting();
	}

	/// <summary>
	/// Clears both animator flags and lets the container start another spell.
	/// </summary>
	protected virtual void StopShooting() {
		if (animator != null) {
			animator.Shooting(animatorSpellKind, false, null);
			animator.Casting(animatorSpellKind, false);
		}
		spellContainer.AllowNextSpell = true;
	}
	 
	/// <summary>
	/// The shooting flag is set before the subclass Effect runs.
	/// </summary>
	protected void DoEffectWithAnimation(Attackable target, Vector3 casterPosition, Vector3 targetPosition) {
		AnimateShooting(target);
		Effect(casterPosition, targetPosition, target);
	}

	protected virtual void AnimateShooting(Attackable victim = null) {
		if (animator != null) {
			animator.Shooting(animatorSpellKind, true, victim);
			animator.Casting(animatorSpellKind, false);
		}
	}

	/// <summary>
	/// Same checks as the first test in Cast, with resources always counted.
	/// </summary>
	public virtual bool CanCast(bool automatic = false) {
		return CheckCaster(automatic) && CanCastIgnoringMoneyCheck() && HaveMoneyToCast();
	}

	private bool HaveMoneyToCast() {
		return player.Fits(this.CastCost, caster);
	}

	/// <summary>
	/// Uses the combined ready time, so a pending global cooldown also keeps the spell from being
	/// idle.
	/// </summary>
	public bool IsIdle() {
		return NextAttackTime <= Time.time;
	}

	public bool CanCastIgnoringMoneyCheck() {
		return this.IsIdle() && spellContainer.CanCast() && (!UseAmmo() || monster.ammoCount > 0);
	}

	/// <summary>
	/// Tests distance only, with no prediction time; the firing angle is not checked here.
	/// </summary>
	public bool IsInRangeAndVision(Attackable someTarget, float distancek = 1) {
		return IsInRange(someTarget, 0, distancek);
	}

	/// <summary>
	/// Extrapolates a moving target along its current direction for predictTime. CenterToEdge
	/// subtracts both half-widths, e.g. centers 5 apart with half-widths 0.5 and 1 give 3.5;
	/// overlap is clamped to 0.
	/// </summary>
	public float GetDistanceToTarget(Attackable someTarget, float predictTime = 0) {
		float distance;
		Vector3 predictedShift = someTarget.graphTraveler.IsMoving() 
			? someTarget.graphTraveler.RealDirection * someTarget.graphTraveler.GetSpeed() * predictTime 
			: Vector3.zero;
		distance = Vector3.Distance(caster.Position, (someTarget.Position) + predictedShift);
		if (config.RangeKind == SpellRangeKind.CenterToEdge) {
			distance -= caster.config.HalfWidth + someTarget.config.HalfWidth;//center to hit
		}
		return Mathf.Max(0, distance);
	}
	
	/// <summary>
	/// In range means MinAttackRange &lt;= distance &lt;= AttackRange * distancek, e.g. range 4
	/// with k 1.5 allows up to 6.
	/// </summary>
	public bool IsInRange(Attackable someTarget, float predictTime=0, float distancek=1) {
		float distance = GetDistanceToTarget(someTarget, predictTime);
		return distance <= (config.AttackRange * distancek) && distance >= config.MinAttackRange;
	}

	public virtual void CancelRemove() {
	}

	/// <summary>
	/// Only Casting needs work. StopAllCoroutines halts every coroutine on this component, then a
	/// zero cooldown runs without the global delay. Idle and Cooldown do nothing, and any other
	/// state throws.
	/// </summary>
	public virtual void Cancel() {
		UnpredictAllTargets();
		switch (spellState) {
			case SpellState.Idle:
				break;
				case SpellState.Casting:
				StopAllCoroutines();
				StopShooting();
				StartCoroutine(DoCooldown(0, false, false));
				break;
				case SpellState.Cooldown:
				break;
				default:
				throw new Exception("Unknown spell state " + spellState);
		}
	}

	internal bool IsCasting() {
		return spellState == SpellState.Casting;
	}

	public virtual bool FitCategory(Attackable otherMob) {
		return config.FitCategory(player, otherMob);
	}

	/// <summary>
	/// Flat angle test that ignores height. No caster, the caster itself, sprite units and targets
	/// on the caster all pass. 2D units take their forward sign from localScale.z and accept up to
	/// 91 degrees, so with MaxFireAngle 30 a target at 60 degrees fails in 3D but passes in 2D.
	/// </summary>
	internal bool IsInAngle(Transform someTarget) {
		if (caster == null || caster.transform == someTarget || caster.graphTraveler.volumeKind == VolumeKind.Sprite) {
			return true;
		}
		var toUnit = someTarget.position - caster.transform.position;
		var direction = new Vector3(0,0,1); 
		if (caster.graphTraveler.Is2D) {
			direction.z = caster.transform.localScale.z;
		}
		var forward = caster.transform.rotation * direction;

		toUnit.y = 0;
		forward.y = 0;
		if (toUnit.sqrMagnitude < 0.0001f) {
			return true;
		}
		var viewAngle = Vector3.Angle(toUnit, forward);
		return viewAngle <= config.MaxFireAngle  || (caster != null && caster.graphTraveler.Is2D && viewAngle <= 91);
	}

	/// <summary>
	/// True only when a is strictly closer to the caster.
	/// </summary>
	protected bool CompareByDistance(Attackable a, Attackable b) {
		float distanceA = (caster.Position - a.Position).magnitude;
		float distanceB = (caster.Position - b.Position).magnitude;
		return distanceA < distanceB;
	}

	/// <summary>
	/// Tie-break chain: prioritized category, then a unit with a monster over one without, then in
	/// firing angle; a full tie returns false.
	/// </summary>
	internal bool DefaultIsBetterTarget(Attackable a, Attackable b) {
		Attackable comparsion;
		comparsion = PreferPrioritizedCategory(a, b);
		if (comparsion != null) {
			return comparsion == a;
		}
		comparsion = PreferMonsterToBuilding(a, b);
		if (comparsion != null) {
			return comparsion == a;
		}
		comparsion = GetBestInAngle(a, b);
		if (comparsion != null) {
			return comparsion == a;
		}
		return false;
	}

	public bool IsInQueue {
		get {
			var queueSize = spellContainer.GetQueueSize(this);
			return queueSize > 0;
		}
	}

	/// <summary>
	/// Prediction also needs a positive cast time.
	/// </summary>
	protected virtual bool UsePrediction {
		get {
			return config.UsePrediction && config.CastTime > 0 && !config.DisablePrediction;
		}
	}

	public virtual bool AllowDuplication {
		get {
			return false;
		}
	}

	#region utils

	/// <summary>
	/// Each helper below returns the preferred unit, or null when both or neither qualify, so
	/// callers can chain them.
	/// </summary>
	protected Attackable PreferMonsterToBuilding(Attackable a, Attackable b) {
		if (a.monster != null && b.monster == null) {
			return a;
		}
		if (a.monster == null && b.monster != null) {
			return b;
		}
		return null;
	}

	/// <summary>
	/// Returns whichever of the two is a hero when exactly one is.
	/// </summary>
	protected Attackable PreferNotHero(Attackable a, Attackable b) {
		var heroA = a.IsHero();
		var heroB = b.IsHero();
		if (heroA && !heroB) {
			return a;
		}
		if (!heroA && heroB) {
			return b;
		}
		return null;
	}

	/// <summary>
	/// A unit counts as prioritized when any of its category bits overlaps the prioritized mask.
	/// </summary>
	protected Attackable PreferPrioritizedCategory(Attackable a, Attackable b) {
		bool preferA = ((a.Category & config.PrioritizedCategory) != 0);
		bool preferB = ((b.Category & config.PrioritizedCategory) != 0);
		if (preferA && !preferB) {
			return a;
		}
		if (!preferA && preferB) {
			return b;
		}
		return null;
	}

	protected Attackable GetBestInAngle(Attackable a, Attackable b) {
		bool angleA = IsInAngle(a.transform);
		bool angleB = IsInAngle(b.transform);
		if (angleA && !angleB) {
			return a;
		}
		if (!angleA && angleB) {
			return b;
		}
		return null;
	}

	/// <summary>
	/// Waits while the animator stays in the given state; stops early on a fade unless allowToFade
	/// is set, and at once if the animator is off or timeScale is 2 or more.
	/// </summary>
	protected IEnumerator WaitForAnimationStop(int animationId, bool allowToFade = false) {
		while (IsAnimatorEnabled() && animator.CurrentState == animationId) {
			yield return null;
			if (!allowToFade && animator.IsFading()) {
				yield break;
			}
		}
	}

	/// <summary>
	/// Waits until the animator reaches the state or state 0, or the spell leaves Casting.
	/// </summary>
	protected IEnumerator WaitForAnimationStart(int animationId) {
		while (IsAnimatorEnabled() && animator.CurrentState != 0 && animator.CurrentState != animationId && spellState == SpellState.Casting) {
			yield return null;
		}
	}

	public virtual bool ProcessGraphTouchInput(global::GraphPosition position) {
		return true;
	}

	public virtual void ProcessScreenTouchInput(Vector2 position) {
	}

	public virtual bool CanUseSlot(Slot slot) {
		return false;
	}

	public virtual void ProcessSlotTouchInput(Slot slot) {
	}

	public virtual void Activated() {
	}

	public bool UseAmmo() {
		return config.AmmoCount > 0;
	}

	public virtual float GetDamage(Attackable someTarget) {
		return Mathf.Max(config.MinDamage, GetBaseAttackDamage() * config.DamageKoef.GetBonus(someTarget.Category, 1f) + config.DamageBonus.GetBonus(someTarget.Category, 0f) - someTarget.GetArmor());
	}

	protected virtual float GetBaseAttackDamage() {
		return config.AttackDamage;
	}

	public void StartResearch(float researchTime) {
		StartCoroutine(StartResearchCoroutine(researchTime));
	}

	/// <summary>
	/// Reuses DoCooldown with the research time, so research increments CastCount and restarts the
	/// global cooldown. The listener is told Researching and Idle, while spellState itself goes to
	/// Cooldown.
	/// </summary>
	private IEnumerator StartResearchCoroutine(float researchTime) {
		if (listener != null) {
			listener.SetState(SpellState.Researching);
		}
		yield return StartCoroutine(DoCooldown(researchTime));
		if (listener != null) {
			listener.SetState(SpellState.Idle);
		}
	}

	/// <summary>
	/// At timeScale 2 or above animations count as disabled, so the animation waits end at once.
	/// </summary>
	public bool IsAnimatorEnabled() {
		return animator != null && animator.enabled && Time.timeScale < 2;
	}

	/// <summary>
	/// Waits while the float parameter still fits the value; an empty name skips the wait.
	/// </summary>
	protected IEnumerator WaitForAnimationFloat(string paramName, float value) {
		while (IsAnimatorEnabled() && paramName != string.Empty && animator.FitsFloat(paramName, value) && spellState == SpellState.Casting) {
			yield return null;
		}
	}

	/// <summary>
	/// Only touch-input spells do anything: the best target in range gets the action.
	/// </summary>
	public virtual void ToggleCast() {
		if (RequiresTouchInput != TouchInputKind.None) {
			ToggleCastToBestTarget();
		}
	}

	/// <summary>
	/// Only hero casters can queue. Queuing is refused while any non-default-attack spell in the
	/// container, this one included, is casting or queued. This spell must also be non-default,
	/// idle, affordable and have a live caster.
	/// </summary>
	public virtual bool OnEnqueue(int queueSize) {
		if (caster == null || !caster.IsHero()) {
			return false;
		}
		foreach (var spell in spellContainer.allSpells) {
			if (!spell.config.DefaultAttack) {
				if (spell.spellState == SpellState.Casting || spellContainer.GetQueueSize(spell) > 0) {
					return false;
				}
			}
		}
		return !config.DefaultAttack && IsIdle() && HaveMoneyToCast() && Attackable.IsAlive(caster);
	}

	public virtual bool OnManualDequeue() {
		return true;
	}

	/// <summary>
	/// Starts the cast chain for a spell that Cast left waiting on input; an invalid target leaves
	/// everything unchanged.
	/// </summary>
	public void AllowAction(Attackable target) {
		if (CanContinueCast(target)) {
			ActionIsAllowed = true;
			StartCoroutine(WaitAndAction(target));
		}
	}

	#region gui notfications

	private void UpdateCooldownPercent() {
		if (listener != null && !UseFastGUI) {
			listener.UpdateCooldownPercent(GetCooldownPercent(), GetCooldownSeconds());
		}
	}

	private void ShowSpellInProcess() {
		if (listener != null) listener.ShowSpellInProcess();
	}

	private void HideSpellInProcess() {
		if (listener != null) listener.HideSpellInProcess();
	}

	private void ResetCooldown() {
		if (listener != null && !UseFastGUI) {
			listener.ResetCooldown();
		}
	}

	/// <summary>
	/// Runs before _spellState is updated, so code reading spellState here still sees the old
	/// state. Fight is true only while Casting.
	/// </summary>
	private void SpellStateChanged(SpellState oldState, SpellState newState) {
		if (animator != null) {
			animator.Fight = (newState == SpellState.Casting);
		}
		if (listener != null) {
			listener.SpellStateChanged(oldState, newState);
		}
	}


	#endregion

	public virtual void OnAutoDequeue() {
	}

	/// <summary>
	/// minDist is an upper bound on the distance to the ray: the default infinity accepts any
	/// targetable unit, and null is returned when none is closer.
	/// </summary>
	public Attackable GetBestAttackableNearRay(Ray ray, float minDist = float.PositiveInfinity) {
		Attackable victim = null;
		foreach (var a in The.Cells.GetAllUnits()) {
			if (CanBeTargeted(a)) {
				float currentDist = MathUtils.DistanceToLine(ray, a.transform.position);
				if (minDist > currentDist) {
					minDist = currentDist;
					victim = a;
				}
			}
		}
		return victim;
	}

	public abstract bool CanBeTargeted(Attackable victim);

	/// <summary>
	/// Unity's overloaded == makes a destroyed component equal null, so the kind is reported
	/// instead of reading name.
	/// </summary>
	public override string ToString() {
		return this == null ? "Deleted " + spellKind : name;
	}

	public virtual List<KeyValuePair<string, string>> ToPopup(SpellLevelConfig currentConfig, SpellKind kind) {
		return ToPopupBase(currentConfig);
	}

	//for fast popup
	protected static List<KeyValuePair<string, string>> ToPopupBase(SpellLevelConfig currentConfig) {
		var result = new List<KeyValuePair<string, string>>();
		toList("CooldownDelay", string.Format("{0:0.###}", currentConfig.CooldownDelay + currentConfig.CastTime), result);
		if (currentConfig.AttackRange > float.Epsilon) {
			toList("AttackRange", currentConfig.AttackRange, result);
		}
		AddIncludeCategory(currentConfig, result);
		return result;
	}

	/// <summary>
	/// Each included mask becomes the names of every non-None enum value fully inside it, e.g. A|B
	/// gives "[A]+[B]". Masks are separated by spaces, with a trailing space left.
	/// </summary>
	private static void AddIncludeCategory(SpellLevelConfig currentConfig, List<KeyValuePair<string, string>> spellList) {
		if (currentConfig.IncludeCategory.Count > 0) {
			string result = string.Empty;
			foreach (var includeCategory in currentConfig.IncludeCategory) {
				Array categories = Enum.GetValues(typeof(UnitCategory));
				string include = string.Empty;
				for (int i = 0; i < categories.Length; i++) {
					UnitCategory category = (UnitCategory)categories.GetValue(i);
					if (category == UnitCategory.None) {
						continue;
					}
					if ((includeCategory & category) == category) {
						if (!string.IsNullOrEmpty(include)) {
							include += "+";
						}
						include += "[" + category + "]";
					}
				}
				result += include + " ";
			}
			toList("IncludeCategory", result, spellList);
		}
	}

	/// <summary>
	/// Labels are not localized here; kinds not listed throw.
	/// </summary>
	public virtual KeyValuePair<string, string> GetPopupParam(SpellParamKind spellParamKind, float value) {
		switch (spellParamKind) {
			case SpellParamKind.AttackRange:
			return new KeyValuePair<string, string>("AttackRange", Utils.NormSigned(value));
			case SpellParamKind.AttackDamage:
			return new KeyValuePair<string, string>("AttackDamage", Utils.NormSigned(value));
			case SpellParamKind.CastTime:
			return new KeyValuePair<string, string>("CastTime", Utils.NormSigned(value));
			case SpellParamKind.CooldownDelay:
			return new KeyValuePair<string, string>("CooldownDelay", Utils.NormSigned(value));
			case SpellParamKind.Duration:
			return new KeyValuePair<string, string>("Duration", Utils.NormSigned(value));
			case SpellParamKind.SplashAttackDamage:
			return new KeyValuePair<string, string>("SplashAttackDamage", Utils.NormSigned(value));
			case SpellParamKind.SplashAttackRadius:
			return new KeyValuePair<string, string>("SplashAttackRadius", Utils.NormSigned(value));
			default:
			throw new NotImplementedException("Not supported param " + spellParamKind + " in spell " + spellKind);
		}
	}

	/// <summary>
	/// The label is localized; the value is added as given.
	/// </summary>
	public static void toList(string paramName, string value, List<KeyValuePair<string, string>> spellList) {
		spellList.Add(new KeyValuePair<string, string>(Localization.Get(paramName), value));
	}

	/// <summary>
	/// Formats the value with at most two decimals, e.g. 2.345 gives "2.35".
	/// </summary>
	public static void toList(string paramName, float value, List<KeyValuePair<string, string>> spellList) {
		spellList.Add(new KeyValuePair<string, string>(Localization.Get(paramName), string.Format("{0:0.##}", value)));
	}

	#endregion

	protected void ToggleCastToBestTarget() {
		Attackable target = GetBestVictim();
		if (target != null ) {
			AllowAction (target);
		}
	}

	/// <summary>
	/// A candidate replaces the current pick only when IsBetterTarget(candidate, current) is true,
	/// so ties keep the unit found first.
	/// </summary>
	protected virtual Attackable GetBestVictim() {
		Attackable target = null;
		foreach (var a in The.Cells.GetAllUnits()) {
			if (CanBeTargeted(a) && IsInRangeAndVision(a)) {
				if (target == null || IsBetterTarget(a, target)) {
					target = a;
				}
			}
		}
		return target;
	}

	public virtual bool UseFastGUI {
		get {
			return false;
		}
	}

	public void SetPlayer(PlayerClass playerClass) {
		player = playerClass;
		RecalculateTargetPlayers();

	}

	/// <summary>
	/// Enemy spells target the player's enemies (an error is logged and the list stays empty if
	/// they are null); OnFriend targets the own player. Any other kind leaves the list empty.
	/// </summary>
	private void RecalculateTargetPlayers() {
		TargetPlayers.Clear();
		if (config.Kind == SpellTarget.Enemy) {
			if (player.Enemies != null) {
				TargetPlayers.AddRange(player.Enemies);
			} else {
				Debug.LogError("Why enemies for player " + player.Name + " is null?");
			}
		}
		if (config.Kind == SpellTarget.OnFriend) {
			TargetPlayers.Add(player);
		}
	}

	/// <summary>
	/// Goes through the setter, so the global time is also reset to now + GlobalCooldown; a running
	/// DoCooldown sees the earlier time within 0.5 s.
	/// </summary>
	public void Speedup(float time) {
		NextAttackTime -= time;
	}

	public virtual bool ActivateWhenCasting() {
		return true;
	}
}
