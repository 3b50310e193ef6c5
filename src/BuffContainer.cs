/*
 * Holds one owner's buffs twice, in a list and in an index by BuffType, and the two must stay in
 * step: Add puts a buff in both and RemoveBuff takes it from both, dropping empty index entries so
 * HasBuff can test key presence alone. Update ticks every buff and gathers the expired ones,
 * removing them only after the loop because the list cannot change while it is enumerated.
 */
using System.Collections.Generic;

public class BuffContainer
{
	internal List<Buff> buffs = new List <Buff>();
	internal Dictionary<BuffType, List<Buff>> buffIndex = new Dictionary <BuffType, List <Buff>>();
	
	public void Add (Buff value)
	{
		buffs.Add(value);
		
		List<Buff> bindex;
		if (!buffIndex.ContainsKey(value.type))
		{
			bindex = new List <Buff>();
			buffIndex[value.type] = bindex;
		}
		else
		{
			bindex = buffIndex[value.type];
		}
		bindex.Add(value);
	}
	
	public bool HasBuff (BuffType type)
	{
		if (buffIndex.ContainsKey(type))
		{
			return true;
		}
		return false;
	}
	
	public Buff GetFirstBuff (BuffType type)
	{
		if (buffIndex.ContainsKey(type))
		{
			// Index lists are never left empty, so element 0 exists; it is the earliest added buff
			// of that type still held.
			return buffIndex[type][0];
		}
		return null;
	}
	
	internal void Update ()
	{
		List<Buff> expiredBuffs = null;
		foreach (Buff b in buffs)
		{
			b.ManualUpdate();
			if (b.IsExpired())
			{
				if (expiredBuffs == null)
				{
					expiredBuffs = new List<Buff>();
				}
				b.OnExpired();
				expiredBuffs.Add(b);
			}
		}
		
		if (expiredBuffs != null)
		{
			foreach (Buff expired in expiredBuffs)
			{
				RemoveBuff(expired);
			}
		}
	}
	
	public void Died ()
	{
		// A copy is iterated because OnOwnerDied removes buffs from the list.
		List<Buff> buffsCopy = new List<Buff> (buffs);
		
		foreach (Buff buff in buffsCopy)
		{
			buff.OnOwnerDied();
		}
	}
	
	public void RemoveBuff (BuffType buffType)
	{
		List<Buff> toRemove = null;
		foreach (Buff buff in buffs)
		{
			if (buff.type == buffType)
			{
				if (toRemove == null)
				{
					toRemove = new List<Buff>();
				}
				toRemove.Add(buff);
			}
		}
		
		if (toRemove != null)
		{
			foreach (Buff remove in toRemove)
			{
				RemoveBuff(remove);
			}
		}
	}
	
	public void RemoveBuff (Buff buff)
	{
		buffs.Remove(buff);
		
		List <Buff> bindex = buffIndex[buff.type];
		bindex.Remove(buff);
		if (bindex.Count == 0)
		{
			buffIndex.Remove(buff.type);
		}
		buff.DestroyBuff();
	}

	public void OnAttack ()
	{
		foreach (Buff buff in buffs)
		{
			buff.OnAttack();
		}
	}

	public float OnAttacked (float damage)
	{
		float updatedDamage;
		foreach (Buff buff in buffs)
		{
			// The first buff that reports handling the hit decides the damage; later buffs are not
			// asked. With none, damage passes unchanged.
			if (buff.OnAttacked(damage, out updatedDamage))
			{
				return updatedDamage;
			}
		}
		return damage;
	}
}
