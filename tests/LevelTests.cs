/*
 * Plays whole levels through Host, which loads a scene, feeds it commands such as clicks, key
 * presses and waits, and runs frames until a condition holds or a limit runs out. Each test starts
 * its own level with Host.Play and then checks game state, interface labels and the host log.
 * Crystal, Enemies and Resources read the live game each time they are called, so a test takes a
 * value before an action and compares it after.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Playing a level in the host's plainest level: gate, slot, finish.</summary>
public class LevelTests
{
	/// <summary>
	/// Looked up on every call, so a value taken before a click can be compared with one taken
	/// after it.
	/// </summary>
	internal static int Crystal { get { return The.Players.Local.Resources[ResourceType.Crystal]; } }

	internal static Monster[] Enemies()
	{
		// Finds only living monsters owned by the computer player. Each call scans the scene
		// again, so a test keeps the monster it picked rather than indexing a later call.
		return UnityEngine.Object.FindObjectsOfType<Monster>().Where(m => m.IsAlive() && m.attackable.player == The.Players.Computer).ToArray();
	}

	[Fact]
	public void D1_ALevelStartsSpendsALifeAndBeginsItsWaves()
	{
		Host.Play("level06");
		Assert.False(Session.IntegrationService.IsPremiumAccount());
		Assert.True(The.gameLogic.GameStarted);
		// The account is not premium (checked just above), so starting a level costs one life.
		Assert.Equal(RubySetup.MaxLives - 1, Session.IntegrationService.Get(WealthType.LIVES));
		Assert.Equal(20, The.gameLogic.HP);
		Assert.Equal("20/20", WaveButton.instance.lifeLabel.text);
		Assert.Equal("Wave 1/2", WaveButton.instance.waveLabel.text);
		Assert.Equal("[wood] 0\n[crystal] 250\n", Resources);
		Assert.Contains("Set wave to:1/2", Host.Log.ToString());
		// The first wave starts without a click on WaveButton: an Ent shows up within the limit.
		Host.RunUntil(() => Enemies().Any(m => m.MonsterKind == MonsterKind.Ent), 5);
	}

	[Fact]
	public void D8_AWaveMonsterWalksToTheFinishAndCostsBaseHP()
	{
		Host.Play("level06");
		Host.RunUntil(() => Enemies().Length > 0, 5);
		var ent = Enemies()[0];
		Assert.Equal(MonsterKind.Ent, ent.MonsterKind);
		float x = ent.transform.position.x;
		Host.Run("wait 3");
		Assert.True(ent.transform.position.x > x);
		// The Ent stops being alive once it reaches the finish, and base HP drops by its level's
		// FinishAttackDamage. For example, a damage of 2 leaves HP at 18 and the label at "18/20".
		Host.RunUntil(() => !ent.IsAlive(), 30);
		int damage = MonstersSetup.GetMonsterLevelConfig(MonsterKind.Ent, ent.level).FinishAttackDamage;
		Assert.True(damage > 0);
		Assert.Equal(20 - damage, The.gameLogic.HP);
		Assert.Equal((20 - damage) + "/20", WaveButton.instance.lifeLabel.text);
	}

	[Fact]
	public void D8_CallingTheNextWaveEarlyPaysTheShownReward()
	{
		Host.Play("level10");
		Host.Run("wait 2");
		// The label reads like "+12"; TrimStart drops the plus sign, so 12 is parsed.
		int reward = int.Parse(WaveButton.instance.rewardLabel.text.TrimStart('+'));
		Assert.InRange(reward, 1, 30);
		int crystal = Crystal;
		Host.Run("click WaveButton");
		// The click pays the reward at once and moves the wave from 1/3 to 2/3. Space then does
		// the same for 3/3.
		Assert.Equal(crystal + reward, Crystal);
		Assert.Contains("Set wave to:2/3", Host.Log.ToString());
		Host.Run("key Space");
		Assert.Contains("Set wave to:3/3", Host.Log.ToString());
	}

	[Fact]
	public void D8_ATowerInRangeKillsAMonsterAndThePlayerGetsItsDrop()
	{
		var local = Host.Play("level06");
		var spawn = UnityEngine.Object.FindObjectOfType<BuildingSpawn>();
		// The slot's tower stands at its top level, as a level's BuildingSpawn.InitialBuilding/InitialLevel puts it up.
		spawn.Build(BuildingRole.GroundSingle, local, true, 10);
		// The scorpion is placed on the slot's own node, so the tower is in range from its first
		// frame.
		var scorpion = The.gameLogic.AddMonster(The.Players.Computer, MonsterKind.Scorpion, spawn.slot.Node, null, false, 1);
		int crystal = Crystal;
		Host.RunUntil(() => !scorpion.IsAlive(), 3);
		// Base HP is untouched, so the scorpion died before it reached the finish.
		Assert.Equal(20, The.gameLogic.HP);
		Assert.Same(local, scorpion.attackable.killer);
		Assert.Equal(crystal + 5, Crystal);
	}

	/// <summary>The level's wood and crystal as the interface shows them.</summary>
	internal static string Resources { get { return GameObject.Find("Resources").GetComponent<UILabel>().text; } }

	/// <summary>A tap on the slot opens its ring; a tap on the kind's button marks it and a second one builds.</summary>
	internal static void Build(BuildingKind kind)
	{
		Host.Run("click Slot", "click Build" + kind, "click Build" + kind);
	}

	[Fact]
	public void D2_TwoTapsOnAnAffordableBuildButtonBuildTheRole()
	{
		Host.Play("level06");
		Host.Run("click Slot", "click BuildAntiGroundSingle");
		var spawn = UnityEngine.Object.FindObjectOfType<BuildingSpawn>();
		// The first tap on the button only marks it, so nothing is built yet.
		Assert.Null(spawn.building);
		Host.Run("click BuildAntiGroundSingle");
		Assert.Equal(BuildingKind.AntiGroundSingle, spawn.building.buildingKind);
		int cost = BuildingsSetup.GetBuildingConfig(BuildingKind.AntiGroundSingle).ConstructionCost[ResourceType.Crystal];
		// With a cost of 100, crystal goes from 250 to 150, and the label shows "[crystal] 150".
		Assert.Equal(250 - cost, Crystal);
		Assert.Equal("[wood] 0\n[crystal] " + (250 - cost) + "\n", Resources);
		Host.RunUntil(() => spawn.building.state == Building.State.Working, 5);
	}

	[Fact]
	public void D2_WithoutItsCostATapQueuesTheBuildingUntilResourcesArrive()
	{
		var local = Host.Play("level06");
		// Spending 200 of the 250 crystal leaves 50, too little for the tower.
		Assert.True(local.Consume(new GameResources(0, 200, 0)));
		Host.Run("click Slot", "click BuildAntiGroundSingle", "wait 1");
		var spawn = UnityEngine.Object.FindObjectOfType<BuildingSpawn>();
		Assert.Null(spawn.building);
		Assert.Equal(50, Crystal);
		// The button's enqued flag records that the build is waiting for resources.
		Assert.True(spawn.listener.GetSmallBuildButton(BuildingRole.GroundSingle).enqued);
		local.DropResourcesToPlayer(new GameResources(0, 60, 0));
		Host.Run("wait 1");
		Assert.NotNull(spawn.building);
		// 50 + 60 = 110 crystal; once the tower is built, 10 are left, so it cost 100.
		Assert.Equal(10, Crystal);
	}

	[Fact]
	public void D6_SpawnHeroFiresOnAMapTouchAndIsRefusedDuringItsCooldown()
	{
		var local = Host.Play("level06");
		// The spell's key (Spell1: Alpha1) does what its button does.
		Host.Run("key Alpha1");
		Assert.Equal(UIStatus.WaitForSpellTarget, The.ui.uiStatus);
		// Aims at world point (-4, 0, 0), so the Mouse0 press casts the spell there.
		EngineHost.MousePosition = The.camera.WorldToScreenPoint(new Vector3(-4, 0, 0));
		Host.Run("key Mouse0");
		var hero = local.Hero;
		Assert.True(Monster.IsAlive(hero));
		// Precision 0 compares the x position rounded to whole units.
		Assert.Equal(-4, hero.transform.position.x, 0);
		hero.attackable.Hit(100000, DamageEffect.None, null, The.Players.Computer);
		Host.Run("wait 1");
		Assert.False(hero.IsAlive());
		var spell = BottomPanel.GetInstance().abilityButtons[0].spell;
		Assert.False(spell.CanCast());
		// While the spell is cooling down, its button does not enter target mode, so the next
		// Mouse0 press spawns nothing.
		Host.Run("click SpawnHero");
		Assert.Equal(UIStatus.Normal, The.ui.uiStatus);
		Host.Run("key Mouse0");
		Assert.False(Monster.IsAlive(local.Hero));
		// After 10 s the cooldown has run out, and the same steps spawn the hero again.
		Host.Run("wait 10", "click SpawnHero", "key Mouse0");
		Assert.True(Monster.IsAlive(local.Hero));
	}

	[Fact]
	public void D9_TheLevelIsLostWhenBaseHPRunsOut()
	{
		Host.Play("level06");
		// With no towers built, the waves reach the finish until HP is gone.
		Host.RunUntil(() => The.gameLogic.GameEnded, 300);
		Assert.Equal(FinishState.Lose, The.gameLogic.finishState);
		Assert.True(The.gameLogic.HP <= 0);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<StatisticsPopup>());
	}

	[Fact]
	public void D9_TheLevelIsWonWhenTheWavesEndAndNoEnemyIsLeft()
	{
		var local = Host.Play("level12");
		// A top-level Air tower clears every wave of level12.
		UnityEngine.Object.FindObjectOfType<BuildingSpawn>().Build(BuildingRole.Air, local, true, 10);
		Host.RunUntil(() => The.gameLogic.GameEnded, 300);
		Assert.Equal(FinishState.Win, The.gameLogic.finishState);
		Assert.True(The.gameLogic.HP > 0);
		Assert.Equal(0, The.Players.Computer.MonsterCount);
		Assert.True(Session.sessionPlayer.CompletedLevels.ContainsKey("level12"));
		Assert.Equal(1, Session.sessionPlayer.LevelWins["level12"]);
	}

	[Fact]
	public void D10_TheMenuButtonPausesTimeAndThePauseKeyResumesIt()
	{
		Host.Play("level06");
		Host.Run("click ConfigButton");
		Assert.Equal(0, Time.timeScale);
		Assert.True(IngamePopup.PopupsShown());
		float time = Time.time;
		Host.Run("wait 2");
		// While timeScale is 0, Time.time stays the same across the wait.
		Assert.Equal(time, Time.time);
		Host.Run("key P");
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void D10_TheMenuRestartsTheLevelOrQuitsToTheMainMenu()
	{
		Host.Play("level06");
		Host.Run("click ConfigButton", "click Restart");
		// The menu's Restart ends the current level as lost before its popup offers the reload.
		Assert.Equal(FinishState.Lose, The.gameLogic.finishState);
		Host.Run("click Restart", "click playButton", "wait 3");
		Assert.Equal("level06", Application.loadedLevelName);
		Assert.False(The.gameLogic.GameEnded);
		// Quit gives the level up as lost; Quit to main menu leaves it unfinished.
		foreach (var quit in new[] { "Quit", "QuitToMainMenu" })
		{
			Host.Play("level06");
			Host.Run("click ConfigButton", "click " + quit, "click Yes", "wait 1");
			Assert.Equal("MainMenu", Application.loadedLevelName);
			// Only Quit leaves a FinishLevel entry in the log.
			Assert.Equal(quit == "Quit", Host.Log.ToString().Contains("FinishLevel"));
		}
	}

	[Fact]
	public void D11_TheSpeedButtonSwitchesBetweenX1AndX2()
	{
		Host.Play("level06");
		Host.Run("click ChangeSpeed");
		Assert.Equal(2, Time.timeScale);
		Assert.Equal("tier-button-hover", UnityEngine.Object.FindObjectOfType<ChangeSpeed>().sprite.spriteName);
		Host.Run("click ChangeSpeed");
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void D8_DruidsHealAHurtFriendAndStillWalkToTheFinish()
	{
		Host.Play("level08");
		// Calling two waves early puts several Druids on the map together.
		Host.Run("click WaveButton", "click WaveButton");
		Host.RunUntil(() => Enemies().Count(m => m.MonsterKind == MonsterKind.Druid) > 1, 5);
		var druid = Enemies().First(m => m.MonsterKind == MonsterKind.Druid).attackable;
		druid.Hit(600, DamageEffect.None, null, The.Players.Local);
		// Before its own healing, which waits 2 s after a hit.
		Host.Run("wait 1.5");
		// HP above MaxHP − 600 means a second Druid healed this one within the 1.5 s.
		Assert.True(druid.HP > druid.MaxHP - 600);
		Host.RunUntil(() => The.gameLogic.GameEnded, 60);
	}

	[Fact]
	public void D6_VolcanoEruptionAndCallTheBombHitTheEnemyAtTheAimedPoint()
	{
		// The callback sets both spell levels before the level starts, so their buttons can be
		// used.
		Host.Play("level06", player => player.HeroSpellLevel[SpellKind.VolcanoEruption] = player.HeroSpellLevel[SpellKind.CallTheBomb] = 1);
		Host.RunUntil(() => Enemies().Length > 0, 5);
		var ent = Enemies()[0].attackable;
		float hp = ent.HP;
		HeroTests.Tap("VolcanoEruption", ent.Position.x);
		Host.Run("wait 1");
		Assert.True(ent.HP < hp);
		Assert.True(ent.buffs.HasBuff(BuffType.Burning));
		hp = ent.HP;
		HeroTests.Tap("CallTheBomb", ent.Position.x);
		Host.Run("wait 1");
		// The bomb alone takes more than 400 HP.
		Assert.True(ent.HP < hp - 400);
	}
}
