/*
 * Moves a unit along the edges of a PlayerGraph and keeps its transform, facing, sprite
 * transparency and shadow in step with its graph position. ManualAwake resets pooled state, and
 * ManualStart then places the unit on a spawn node and builds its speed from config, so config
 * must be assigned before ManualStart. Each frame, Update advances the graph position toward an
 * optional target, stops the unit when a manual walk lapses or the target is reached, reapplies
 * the stored look direction, and repositions the transform. Speed, look, fly and offset changes
 * made by the network owner are replayed on other peers through RPCs that call the same public
 * methods.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class GraphTraveler : Script {
	const float SpawnEdgeMaxLength = 2.5f; 
	internal UnitLevelConfig config;
	internal LivingCreature attackable;
	internal Shadow shadow;
	/// <summary>
	/// Set by ReplaceShadow so that Die destroys the substituted shadow object; cleared again by
	/// ManualAwake.
	/// </summary>
	private bool shadowReplaced;
	internal PlayerClass player;
	internal PlayerGraph graph;
	State _state;
	/// <summary>
	/// Acts only on a real change, mirroring Walk and Idle into the animator flags; Other clears
	/// both flags.
	/// </summary>
	public State state {get {return _state;}
		set { 
			if (value != _state) {
				_state = value;
				if (monster != null && monster.animator != null) {
					monster.animator.Walking = _state == State.Walk;
					monster.animator.Idle = _state == State.Idle;
				}
			}
		}
	}

	internal Vector3 WorldPosition{get; private set;}
	GraphPosition _graphPosition;
	internal GraphPosition graphPosition {get {return _graphPosition;}
		// When the edge changes, the traveler leaves the old edge's registry and joins the new
		// one; while the old edge is null, as it is after ManualAwake, only the Add runs.
		private set { 
			if (_graphPosition.Edge != value.Edge) {
				if (_graphPosition.Edge != null) {
					_graphPosition.Edge.Remove(this);
				}
				value.Edge.Add(this);	
			}
			_graphPosition = value;
		}
	}
	/// <summary>
	/// Null means walking without a stop point; otherwise GetShiftedPosition reports when this
	/// position is reached.
	/// </summary>
	GraphPosition? TargetPosition;

	internal Vector3 lookTarget;
	internal Vector3 offset;
	internal bool AllowRotation;
	internal Monster monster;
	/// <summary>
	/// Combines the base speed with timed modifiers; SetSpeed replaces the whole instance, while
	/// SetConfig only changes its base value.
	/// </summary>
	internal mfloat Speed;

	public Vector3 RealDirection {get; private set;}

	internal Transform icon;
	/// <summary>
	/// Countdown that MoveForward sets to 2. From 2, Update walks and decrements it to 1, then to
	/// 0, and on the third Update it walks one more step and then stops a non-automatic walk.
	/// </summary>
	int walkedLastFrame;
	internal bool moveAutomatic;
	/// <summary>
	/// Last direction given to LookAt, reapplied by Update while the unit is alive until StopLookAt
	/// clears it.
	/// </summary>
	Vector3? LookToDirectionAutomatic;
	internal VolumeKind volumeKind;
	internal bool Is2D;
	//if delegate returns false, it won't be arrested
	internal Func<GraphTraveler, bool> OnStop;

	/// <summary>
	/// Makes a reused object fetch its components only once.
	/// </summary>
	bool onceAwakeCalleed;
	SpriteRenderer[] sprites;
	SortedUnit sortedUnit;

	/// <summary>
	/// Runs with a default graph position that has no nodes, so UpdateAlpha gives every sprite
	/// alpha 0 until the unit is placed.
	/// </summary>
	public void OnceAwake() {
		shadow = GetComponentInChildren<Shadow>();
		attackable = GetComponent<LivingCreature>();
		monster = GetComponent<Monster>();
		sprites = GetComponentsInChildren<SpriteRenderer>();
		sortedUnit = GetComponentInChildren<SortedUnit>();
		UpdateAlpha();
	}

	/// <summary>
	/// Resets every per-use field for reuse. Assigning state through the property also resets the
	/// animator flags.
	/// </summary>
	public void ManualAwake() {  
		if (!onceAwakeCalleed) {
			OnceAwake();
			onceAwakeCalleed = true;
		}
		config = null;
		player = null;
		graph = null;
		state = State.Walk;
		_graphPosition = new GraphPosition();
		TargetPosition = null;
		lookTarget = new Vector3();
		offset = new Vector3();
		AllowRotation = false;
		Speed = null;
		walkedLastFrame = 0;
		moveAutomatic = false;
		LookToDirectionAutomatic = null;
		volumeKind = VolumeKind._3D;
		Is2D = false;
		OnStop = null;
		shadowReplaced = false;
	}

	/// <summary>
	/// Is2D is true for Sprite and for both 2D kinds. Speed reads config.Speed, so config must be
	/// set first.
	/// </summary>
	internal void ManualStart(PlayerGraph pgraph, Node spawn, Vector3 vectorOffset, VolumeKind _volumeKind) {
		volumeKind = _volumeKind;
		Is2D = volumeKind != VolumeKind._3D;
		graph = pgraph;
		offset = vectorOffset;
		ResetPosition(spawn);
		Speed = new mfloat(config.Speed, MMode.MultiplyAll);
		UpdateShadow();
	}

	/// <summary>
	/// Puts the unit at travel 0 on the spawn's first edge. The y component is zeroed so the facing
	/// turn stays horizontal.
	/// </summary>
	public void ResetPosition(Node spawn = null) {
		graphPosition = new GraphPosition(spawn.GetAnyEdge(), spawn, 0);
		UpdatePosition();

		Vector3 realDirection = RealDirection;
		realDirection.y = 0;
		if (AllowRotation && volumeKind != VolumeKind.Sprite) {
			transform.LookAt(transform.position + realDirection);
		}
	}

	void Update() {
		if (state == State.Walk) {
			WalkToNextNode();
			if (walkedLastFrame == 0 && !moveAutomatic) {
				StopMove();
			}
			if (walkedLastFrame > 0) walkedLastFrame--;
		}


		if (state != State.Other) {
			// For example, with DelayScale 3 the look direction is refreshed only on frames
			// divisible by 3.
			if (QualityDetection.DelayScale == 1 || Time.frameCount % QualityDetection.DelayScale == 0) {
				if (LookToDirectionAutomatic.HasValue && attackable.IsAlive()) {
					LookToDirectionRaw( LookToDirectionAutomatic);
				}
			}
		}
		UpdatePosition();
		UpdateAlpha();
	}

	/// <summary>
	/// The step is the distance for this frame; for example, 0.02 s at speed 5 gives 0.1. If OnStop
	/// returns false, the unit keeps its Walk state.
	/// </summary>
	void WalkToNextNode() {
		float positionStep = Time.deltaTime * GetSpeed();
		bool reachedTarget;
		graphPosition = graph.GetShiftedPosition(graphPosition, positionStep, TargetPosition, out reachedTarget);
		if (reachedTarget) {
			bool defaultBehaviour = true;
			if (OnStop != null) {
				defaultBehaviour = OnStop(this);
			}
			if (defaultBehaviour) {
				StopMove();
			}
		}
	}
		
	/// <summary>
	/// Without an end node, the last WorldPosition is kept, but the offset is still applied, so
	/// flying still moves the unit.
	/// </summary>
	internal void UpdatePosition() {
		if (graphPosition.b != null) {
			lookTarget = graphPosition.b.position + offset;
			WorldPosition = graphPosition.GetRealPosition();
			RealDirection = graphPosition.GetRealDirection();
		}
		transform.position = WorldPosition + offset;
	
	}

	/// <summary>
	/// Blends the two node alphas by travel; for example, a.alpha 1, b.alpha 0 and travel 0.25 give
	/// 0.75. Without both nodes every sprite gets alpha 0. The depth modifier is taken from the
	/// start node.
	/// </summary>
	public void UpdateAlpha() {
		float alpha = 0;
		if (graphPosition.a != null) {
			if (graphPosition.b != null) {
				alpha = Mathf.Lerp(graphPosition.a.alpha, graphPosition.b.alpha, graphPosition.travel);
				int depthModifier = graphPosition.a.depthModifier;
				if (sortedUnit != null) {
					sortedUnit.depthModifier = depthModifier;
				}
			}
		}
		foreach(var sprite in sprites) {
			Color color = sprite.color;
			color.a = alpha;
			sprite.color = color;
		}
	}
	/// <summary>
	/// Passes the graph height without the fly offset.
	/// </summary>
	internal void UpdateShadow() {
		if (shadow != null) {
			shadow.ManualUpdate(WorldPosition.y);
		}
	}
	internal Vector3 GetRealPosition(GraphPosition position) {
		
		return offset + position.GetRealPosition();
	}

	void MoveForward() {
		state = State.Walk;
		walkedLastFrame = 2;

	}

	void StartMove() {
		MoveForward();
	}

	bool IsWalking() {
		return moveAutomatic || walkedLastFrame > 0;
	}

	/// <summary>
	/// Automatic mode keeps Update from stopping the walk until the target is reached.
	/// CalculateDirectionToTarget may flip the position first, so the unit heads toward the target.
	/// </summary>
	internal void StartMove(GraphPosition targetPosition) {
		moveAutomatic = true;
		TargetPosition = targetPosition;
		CalculateDirectionToTarget();
		StartMove();
	}
	/// <summary>
	/// Only swaps the target; it neither starts walking nor re-evaluates the direction.
	/// </summary>
	internal void ScheduleMove(GraphPosition targetPosition) {
		TargetPosition = targetPosition;
	}

	internal void StopMove() {
		if (state == State.Walk || moveAutomatic) {
			state = State.Idle;
			moveAutomatic = false;
		}
	}
	
	/// <summary>
	/// The offset is subtracted so the lookup uses the on-graph point.
	/// </summary>
	public void AttachToGraph() {
		graphPosition = graph.GetNearestPosition(transform.position - offset);
	}

	[RPC]
	private void ReceiveLookAtRPC(Vector3 direction) {
		LookAt(direction);
	}

	/// <summary>
	/// A null or zero direction gives each volume kind its default facing. For Sprite, the dominant
	/// axis wins: (0.3, -0.8) gives Down, and a tie such as (1, 1) gives Up. For 2DOneSided,
	/// mirroring flips the sign of the z scale, and an x within 0.0001 of zero keeps the current
	/// sign.
	/// </summary>
	internal void LookToDirectionRaw(Vector3? directionVector) {
		Vector3 euler = transform.rotation.eulerAngles;
		if (!directionVector.HasValue || directionVector.Value == Vector3.zero) {
			if (volumeKind == VolumeKind.Sprite) { 
				monster.animator.Direction = AImg.Down;
			} else if (volumeKind == VolumeKind._2DTwoSided) {
				transform.rotation = Quaternion.Euler(euler.x, 90, 0);
			} else if (volumeKind == VolumeKind._2DOneSided) {
				transform.rotation = Quaternion.Euler(euler.x, 90, 0);
				transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, Mathf.Abs(transform.localScale.z));
			} else {
				transform.rotation = Quaternion.identity;
			
			} 
		} else {
			if (volumeKind == VolumeKind.Sprite) {
				float x = Mathf.Abs(directionVector.Value.x);
				float y = Mathf.Abs(directionVector.Value.y);

				if (directionVector.Value.x > 0 && x > y) { 
					monster.animator.Direction = AImg.Right;
				} else if (directionVector.Value.x < 0 && x > y) {
					monster.animator.Direction = AImg.Left;
				} else if (directionVector.Value.y > 0 && x <= y) {
					monster.animator.Direction = AImg.Up;
				} else {
					monster.animator.Direction = AImg.Down;
				}
			} else if (volumeKind == VolumeKind._2DTwoSided) {
				transform.rotation = directionVector.Value.x > 0 ? Quaternion.Euler(euler.x, 90, 0) : Quaternion.Euler(euler.x, 270, 0);
			} else  if (volumeKind == VolumeKind._2DOneSided) {
				transform.rotation = Quaternion.Euler(euler.x, 90, 0);
				float z = Mathf.Abs(transform.localScale.z);
				float newZscale;
				if (directionVector.Value.x > 0.0001f) {
					newZscale = z;
				} else if (directionVector.Value.x < -0.0001f) {
					newZscale = -z;
				} else {
					newZscale = transform.localScale.z;
				}
				transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, newZscale);
			} 
			// Computes the edge normal in the XY plane, turns it to point upward, and rotates the
			// model's up onto it. The Slerp factor RotationSpeed * deltaTime makes the turn
			// gradual across the repeated Update calls. This reads both edge nodes.
			if (config.AlignHorizontally && volumeKind != VolumeKind.Sprite) {
				Vector3 destinationDown = Vector3.Cross((graphPosition.b.position - graphPosition.a.position).normalized, Vector3.forward);
				if (destinationDown.y < 0) destinationDown = -destinationDown;
				Vector3 forwardDirection;
				if (volumeKind == VolumeKind._2DOneSided) {
					forwardDirection = new Vector3(1, 0, 0);
				} else if (volumeKind == VolumeKind._2DTwoSided) {
					forwardDirection = directionVector.Value.x > 0 ? new Vector3(1, 0, 0) : new Vector3(-1, 0, 0);
				} else {
					forwardDirection = directionVector.Value;
				}
				Quaternion destination = transform.rotation;
				destination.SetLookRotation(forwardDirection);
				Quaternion act = Quaternion.FromToRotation(destination * Vector3.up, destinationDown);
				destination = act * destination;
				transform.rotation = Quaternion.Slerp(transform.rotation, destination, config.RotationSpeed * Time.deltaTime);	
			} else if (volumeKind == VolumeKind._3D) {
				// Flattened to horizontal; a purely vertical direction leaves the rotation
				// unchanged.
				Vector3 direction = directionVector.Value;
				direction.y = 0;
				if (direction != Vector3.zero) {
					Quaternion destination = transform.rotation;
					destination.SetLookRotation(direction);
					transform.rotation = Quaternion.Slerp(transform.rotation, destination, config.RotationSpeed * Time.deltaTime);
				}
			}
		}
	}

	/// <summary>
	/// Stores a direction relative to the current transform, not the point itself. An unchanged
	/// direction sends no RPC and does not re-store.
	/// </summary>
	internal void LookAt(Vector3 position) {
		if (!AllowRotation) {
			return;
		}

		Vector3 directionVector = position - transform.position;
		if (LookToDirectionAutomatic == null || LookToDirectionAutomatic.Value != directionVector){
			if (attackable.IsNetworkOwner) {
				networkView.RPC("ReceiveLookAtRPC", RPCMode.Others, position);
			}
			LookToDirectionAutomatic = directionVector;
			LookToDirectionRaw(LookToDirectionAutomatic);
		}
	}

	internal void StopLookAt() {
		LookToDirectionAutomatic = null;
	}
	/// <summary>
	/// Reads a fresh edge direction, whereas GetVelocity uses RealDirection as cached by the last
	/// UpdatePosition.
	/// </summary>
	public float GetVelocityX() {
		if (moveAutomatic) {
			return GetSpeed() * graphPosition.GetRealDirection().x;
		} else {
			return 0;
		}
	}
	public Vector3 GetVelocity() {
		if (moveAutomatic) {
			return GetSpeed() * RealDirection;
		} else {
			return Vector3.zero;
		}
	}

	/// <summary>
	/// Scales the modified speed by the current edge's speed factor.
	/// </summary>
	internal float GetSpeed() {
		 return Speed.GetValue() * graphPosition.GetSpeedK();
	}

	/// <summary>
	/// Plain world distance from the graph point without offset; no edge test is made.
	/// </summary>
	public bool IsWithinOnOneEdge(Vector3 position, float distance) {
		return Vector3.Distance(WorldPosition, position) <= distance;
	}

	public enum State {Walk, Idle, Other}
	/// <summary>
	/// The owner broadcasts and every peer runs its own ascent coroutine.
	/// </summary>
	public void Fly(float timeToFly = 2, float liftSpeed = 1) {
		
		if (attackable != null && attackable.IsNetworkOwner) {
			networkView.RPC("FlyRPC",  RPCMode.Others, timeToFly, liftSpeed);
		}
		StartCoroutine(StartFlyRoutine(timeToFly, liftSpeed));
	}

	/// <summary>
	/// Raises offset.y by liftSpeed per second until the time runs out; for example, 2 s at 1 lifts
	/// about 2 units. The first change comes after the first yield.
	/// </summary>
	private IEnumerator StartFlyRoutine(float timeToFly, float liftSpeed) {
		float landTime = Time.time + timeToFly;
		while (landTime >= Time.time) {
			yield return null;
			offset = new Vector3(offset.x, offset.y + Time.deltaTime * liftSpeed, offset.z);
			SetYOfffset(offset.y);
		}
		
	}
	[RPC]
	public void FlyRPC(float timeToFly, float liftSpeed) {
		Fly(timeToFly, liftSpeed);
	}

	public void Land(float duration, float liftSpeed = 1) {
		if (attackable != null && attackable.IsNetworkOwner) {
			networkView.RPC("LandRPC", RPCMode.Others, duration, liftSpeed);
		}

		StartCoroutine(StopFlyRoutine(duration, liftSpeed));
	}

	/// <summary>
	/// Lowers the offset for the given duration, then snaps it to 0 whatever height remains.
	/// </summary>
	private IEnumerator StopFlyRoutine(float duration, float liftSpeed) {
		float landTime = Time.time + duration;
		while (landTime >= Time.time) {
			yield return null;
				SetYOfffset(offset.y - Time.deltaTime * liftSpeed);
		}

		SetYOfffset(0);
	}

	private void SetYOfffset(float y) {
		offset.y = y;
		UpdatePosition();
		UpdateShadow();
	}
	public void SetOfffset(Vector3 newOffset) {
		offset = newOffset;
		UpdatePosition();
		UpdateShadow();
	}
	[RPC]
	public void LandRPC(float duration, float liftSpeed) {
		Land(duration, liftSpeed);
	}

	/// <summary>
	/// Disabling the component stops Update, so the unit no longer walks or repositions.
	/// </summary>
	public void Detach() {
		enabled = false;
		state = State.Idle;
	}
	public void Attach() {
		enabled = true;
	}
	public Node GetNearestPath(Node targetNode) {
		return graph.GetNearestPath(graphPosition.a, targetNode);
	}
	/// <summary>
	/// Goes through the property so edge registration follows. An automatic walk is restarted
	/// without recomputing its direction.
	/// </summary>
	public void SetGraphPosition(GraphPosition newGraphPosition) {
		graphPosition = newGraphPosition;
		UpdatePosition();
		if (moveAutomatic) {
			StartMove();
		}
	}
	
	/// <summary>
	/// Builds a fresh mfloat, so modifiers added to the previous instance no longer apply.
	/// </summary>
	public void SetSpeed(float newSpeed) {
		Speed = new mfloat(newSpeed, MMode.MultiplyAll);
		if (attackable != null && attackable.IsNetworkOwner) {
			networkView.RPC("SetSpeedRPC", RPCMode.Others, newSpeed);
		}
	}

	[RPC]
	void SetSpeedRPC(float newSpeed) {
		SetSpeed(newSpeed);
	}

	public void Die() {
		moveAutomatic = false;
		if (icon != null) {
			NGUITools.DestroyImmediate(icon.gameObject);
			icon = null;
		}
		if (shadowReplaced && shadow != null) {
			GameObject.Destroy(shadow.gameObject);
		}
	}

	/// <summary>
	/// The returned modifier belongs to the local caller; peers create their own through the RPC.
	/// </summary>
	public mfloat.Modifier AddSpeedModifier(float effectPower, float duration) {
		if (attackable!= null && attackable.IsNetworkOwner) {
			networkView.RPC("AddSpeedModifierRPC", RPCMode.Others, effectPower, duration);
		}
		return Speed.AddModifier(effectPower, duration);
	}
	[RPC]
	public void AddSpeedModifierRPC(float effectPower, float duration) {
		AddSpeedModifier(effectPower, duration);
	}
	public void SetConfig(UnitLevelConfig unitConfig) {
		config = unitConfig;
		Speed.SetBaseValue(config.Speed);
	}

	/// <summary>
	/// Peers receive a plain FlyRPC, so they ascend but do not run the action; the action runs
	/// locally only after the ascent ends.
	/// </summary>
	public void FlyAndDelegate(int flyTime, int liftSpeed, Action action) {
		if (attackable != null && attackable.IsNetworkOwner) {
			networkView.RPC("FlyRPC", RPCMode.Others, (float)flyTime, (float)liftSpeed);
		}
		StartCoroutine(StartFlyAndDelegateCoroutine(flyTime, liftSpeed, action));
	}
	private IEnumerator StartFlyAndDelegateCoroutine(int flyTime, int liftSpeed, Action action) {
		yield return StartCoroutine(StartFlyRoutine(flyTime, liftSpeed));
		action();
	}

	/// <summary>
	/// Does not reposition; the next Update applies the new offset.
	/// </summary>
	public void ResetOffset() {
		offset.y = 0;
		if (attackable != null && attackable.IsNetworkOwner) {
			networkView.RPC("ResetOffsetRPC", RPCMode.Others);
		}
	}

	[RPC]
	public void ResetOffsetRPC() {
		ResetOffset();
	}

	public bool IsMoving() {
		return moveAutomatic && GetSpeed() > 0.0001f;
	}

	/// <summary>
	/// The aura becomes a child at the unit's origin, and the flag makes Die destroy it later.
	/// </summary>
	public void ReplaceShadow(Transform aura) {
		if (shadow != null) {
			GameObject.Destroy(shadow.gameObject);
		}
		shadowReplaced = true;
		shadow = aura.GetComponent<Shadow>();
		aura.parent = transform;
		aura.localPosition = Vector3.zero;
		UpdateShadow();
	}

	public bool IsHero() {
		return monster != null && monster.IsHero;
	}

	/// <summary>
	/// Requires TargetPosition to be set. On the same edge, a negative dot product means the target
	/// lies behind, so the position is inverted.
	/// </summary>
	private void CalculateDirectionToTarget() {
		if (TargetPosition.Value.IsSameEdge(graphPosition)) {
			//saves position graph's edge
			if (Vector3.Dot(graphPosition.GetRealDirection(), TargetPosition.Value.GetRealPosition() - graphPosition.GetRealPosition()) < 0) {
				graphPosition = graphPosition.GetInversed();
			}
		} else {
			float forward = graph.GetDistanceToTargetGoindForward(graphPosition, TargetPosition.Value);
			float back = graph.GetDistanceToTargetGoingBack(graphPosition, TargetPosition.Value);
			ChooseForwardOrBack(back, forward); 	
		}

	}

	/// <summary>
	/// A NaN distance is treated as no route that way. For example, back 3 and forward 3.005 keep
	/// the forward direction, because back must win by more than 0.01.
	/// </summary>
	private void ChooseForwardOrBack(float back, float forward) {
		if (	(!float.IsNaN(back) && !float.IsNaN(forward) && Mathf.Abs(back - forward) < 0.0001f && Mathf.Abs(graphPosition.travel - 1) < 0.0001f) ||
			(!float.IsNaN(back) && float.IsNaN(forward) || !float.IsNaN(back) && !float.IsNaN(forward) && back + 0.01f < forward)) {
			//if saves at the end of graphPosition's edge
			//go back
			//or if target is nearer by going back
			graphPosition = graphPosition.GetInversed();
		}
	}
}
