using UnityEngine;
using Xunit;

/// <summary>The hero in a campaign level: spawn, move, teleport, fight and experience.</summary>
public class HeroTests
{
	/// <summary>A tap on the map at x while a spell waits for its target.</summary>
	internal static void Tap(string spell, float x)
	{
		Host.Run("click " + spell);
		EngineHost.MousePosition = The.camera.WorldToScreenPoint(new Vector3(x, 0, 0));
		Host.Run("key Mouse0");
	}

	static int Exp()
	{
		var session = Session.sessionPlayer;
		return session.Experience.ContainsKey(session.HeroMonster) ? session.Experience[session.HeroMonster].GetValue() : 0;
	}

	[Fact]
	public void D7_TheHeroSpawnsMovesTeleportsAndGainsExperienceFromAKill()
	{
		var local = Host.Play("level06", save => save.HeroSpellLevel[SpellKind.TeleportHero] = 1);
		int exp = Exp();
		// Typed as a player taps the map: the spell, then a point of the path.
		Host.Run("click SpawnHero", "click Finish");
		var hero = local.Hero;
		Assert.True(Monster.IsAlive(hero));
		Assert.Equal(8, hero.transform.position.x, 0);
		// Aimed again while the hero lives, the spell walks it to the new point.
		Host.Run("click SpawnHero", "click Gate");
		Assert.Same(hero, local.Hero);
		Assert.True(hero.transform.position.x > 0);
		Host.RunUntil(() => hero.transform.position.x < -7.5f, 10);
		Host.Run("click TeleportHero", "click Finish");
		Assert.Equal(8, hero.transform.position.x, 0);
		// The wave's Ent is taken away; a scorpion comes in at the gate and the hero fights it by itself.
		foreach (var enemy in LevelTests.Enemies())
			enemy.attackable.Hit(100000, DamageEffect.None, null, The.Players.Computer);
		Assert.Equal(exp, Exp());
		var scorpion = The.gameLogic.AddMonster(The.Players.Computer, MonsterKind.Scorpion, The.gameLogic.GraphInfo.Gates[0], null, false, 1);
		Host.RunUntil(() => !scorpion.IsAlive(), 30);
		Assert.True(hero.IsAlive());
		Assert.Same(local, scorpion.attackable.killer);
		Assert.Equal(exp + ExpSetup.RewardForKillMonster[MonsterKind.Scorpion].GetIntValue(1), Exp());
	}
}
