/*
 * Base for hit effects; each subclass spawns its visual in Make.
 */
using UnityEngine;

public abstract class DamageEffectPrefab : Script
{
	public DamageEffect DamageEffect;
 
	
	public abstract void Make(Transform position, float hp);
}
