/*
 * Adds network sync to the pass-through animator. Each change is first applied locally and passed
 * to the child animators. If this copy owns the object on the network, it also sends an RPC to
 * every other peer, and the matching RPC handler runs the same override there. SpellKind values
 * are sent as int and cast back on arrival.
 */
using UnityEngine;

public class MobAnimatorNetwork : MobAnimatorSimplePassthrow
{
	public override bool SeeTarget
	{
		set
		{
			base.SeeTarget = value;
			// A receiver runs this same setter, and the owner check stops it from sending the
			// value on again unless that copy is the owner too.
			if (this.attackable.IsNetworkOwner)
			{
				base.networkView.RPC("SetSeeTarget", RPCMode.Others, new object[]
				{
					value
				});
			}
		}
	}

	public override void UnderEffect(SpellKind effect, bool isUnderEffect)
	{
		base.UnderEffect(effect, isUnderEffect);
		if (this.attackable.IsNetworkOwner)
		{
			base.networkView.RPC("UnderEffectRPC", RPCMode.Others, new object[]
			{
				(int)effect,
				isUnderEffect
			});
		}
	}

	[RPC]
	public void UnderEffectRPC(int spell, bool isUnderEffect)
	{
		this.UnderEffect((SpellKind)spell, isUnderEffect);
	}

	public override int Level
	{
		set
		{
			base.Level = value;
			if (this.attackable.IsNetworkOwner)
			{
				base.networkView.RPC("SetLevel", RPCMode.Others, new object[]
				{
					value
				});
			}
		}
	}

	[RPC]
	public void SetLevel(int level)
	{
		this.Level = level;
	}

	public override void WalkType(SpellKind spell)
	{
		base.WalkType(spell);
		if (this.attackable.IsNetworkOwner)
		{
			base.networkView.RPC("SetWalkType", RPCMode.Others, new object[]
			{
				(int)spell
			});
		}
	}

	[RPC]
	public void SetWalkType(int spell)
	{
		this.WalkType((SpellKind)spell);
	}

	[RPC]
	public void SetSeeTarget(bool value)
	{
		this.SeeTarget = value;
	}

	public override void Casting(SpellKind spell, bool isShooting)
	{
		base.Casting(spell, isShooting);
		if (this.attackable.IsNetworkOwner)
		{
			base.networkView.RPC("CastingRPC", RPCMode.Others, new object[]
			{
				(int)spell,
				isShooting
			});
		}
	}

	[RPC]
	private void CastingRPC(int spellKind, bool isShooting)
	{
		this.Casting((SpellKind)spellKind, isShooting);
	}

	public override void Shooting(SpellKind spell, bool isShooting, Attackable target = null)
	{
		base.Shooting(spell, isShooting, target);
		if (this.attackable.IsNetworkOwner)
		{
			// The target goes over the network as its view ID, and a missing target is sent as
			// unassigned.
			NetworkViewID viewID = NetworkViewID.unassigned;
			if (target != null)
			{
				viewID = target.networkView.viewID;
			}
			base.networkView.RPC("ShootingRPC", RPCMode.Others, new object[]
			{
				(int)spell,
				isShooting,
				viewID
			});
		}
	}

	[RPC]
	private void ShootingRPC(int spellKind, bool isShooting, NetworkViewID id)
	{
		Attackable target = null;
		// An unassigned ID means no target, so the shot is replayed with null.
		if (id != NetworkViewID.unassigned)
		{
			target = NetworkView.Find(id).GetComponent<Attackable>();
		}
		this.Shooting((SpellKind)spellKind, isShooting, target);
	}
}
