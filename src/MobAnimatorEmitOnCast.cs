/*
 * Plays this object's particle system on a Casting call with isShooting set and a spell that
 * matches spellMatch, where 0 matches any spell. Any other Casting call stops it.
 */
using System;
using Random = System.Random;


class MobAnimatorEmitOnCast : MobAnimatorEmpty
{
    public int countOfEmits = 1;
    public int spellMatch = 0;

    public override void Casting(SpellKind spell, bool isShooting)
    {
        base.Casting(spell, isShooting);
        if (isShooting && (spellMatch == 0 || spellMatch == (int)spell))
        {
            particleSystem.Play();
        }
        else
        {
            particleSystem.Stop();
        }
    }
}
