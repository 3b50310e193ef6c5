/*
 * Base for timed effects carried by an Attackable: BuffContainer calls ManualUpdate each frame and
 * removes the buff once IsExpired, while the virtual hooks react to expiry, owner death, attacks
 * and incoming damage. In network games NetworkStart has remote copies find the owner by view ID
 * and attach to it.
 */
using UnityEngine;

public abstract class Buff: Script
{
	protected Attackable owner;
	protected PlayerClass enemy;
	internal float expireTime;
	internal BuffType type;
	internal void ManualStart (Attackable anOwner, PlayerClass enemyPlayer)
	{
		owner = anOwner;
		enemy = enemyPlayer;
	}

	internal bool IsExpired ()
	{
		return Time.time > expireTime;
	}

	internal virtual void ManualUpdate ()
	{
	}
	
	internal virtual void OnExpired ()
	{
	}
	
	internal virtual void OnOwnerDied ()
	{
		OnExpired();
		
		// OnExpired runs first so a subclass can clean up before RemoveBuff destroys the buff.
		owner.buffs.RemoveBuff(this);
	}
	
	internal virtual void OnAttack ()
	{
	}

	protected internal void FollowOwner (Transform buffEffect, Attackable owner)
	{
		
		FollowTarget follower = buffEffect.GetComponent<FollowTarget>();
		if(follower == null)
		{
			follower = buffEffect.gameObject.AddComponent<FollowTarget>();
		}
		follower.target = owner.transform;
		
		
		transform.parent = owner.transform;
	}

	public virtual void DestroyBuff ()
	{
		Destroy(gameObject, 2);
	}

	protected internal virtual void NetworkStart (Attackable attackable, float duration)
	{
		if (NetworkLogic.IsNetworkGame())
		{
			networkView.RPC ("NetworkStartRPC", RPCMode.Others, attackable.networkView.viewID, duration);
		}
	}

	[RPC]
	private void NetworkStartRPC (NetworkViewID id, float duration)
	{
		NetworkView view = NetworkView.Find (id);
		if (view != null)
		{
			Attackable a = view.GetComponent<Attackable>();
			// Remote copies attach to the owner resolved from the view ID, then OnNetworkStart
			// stores it as owner.
			FollowOwner(transform, a);
			OnNetworkStart (a);
		}
	}

	protected virtual void OnNetworkStart (Attackable attackable)
	{
		owner = attackable;
	}

	public virtual bool OnAttacked (float damage, out float updatedDamage)
	{
		// Returning false lets BuffContainer.OnAttacked move on to the next buff; the out value is
		// then ignored.
		updatedDamage = 0;
		return false;
	}
}
