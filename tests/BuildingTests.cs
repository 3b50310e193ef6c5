using UnityEngine;
using Xunit;

/// <summary>A player's own buildings in a campaign level: upgrade, destroy, rally point.</summary>
public class BuildingTests
{
	/// <summary>Builds the kind on the level's slot with the build buttons (two taps) and waits until it works.</summary>
	static Building Build(BuildingKind kind)
	{
		var spawn = UnityEngine.Object.FindObjectOfType<BuildingSpawn>();
		LevelTests.Build(kind);
		Host.RunUntil(() => spawn.building != null && spawn.building.state == Building.State.Working, 5);
		return spawn.building;
	}

	[Fact]
	public void D3_TheBuildingPanelUpgradesForItsCostAfterTheUpgradeTime()
	{
		Host.Play("level06", save => save.BuildingLevel[BuildingKind.AntiGroundSingle] = 2);
		var tower = Build(BuildingKind.AntiGroundSingle);
		int crystal = LevelTests.Crystal;
		int cost = tower.GetIngameUpgradeCost()[ResourceType.Crystal];
		Host.Run("click " + tower.name);
		var panel = UnityEngine.Object.FindObjectOfType<BuildingPanel>();
		Assert.Equal("1[right][b]2[/b]\n[b][crystal] " + cost, panel.UpgradeLabel.text);
		Host.Run("click UpgradeButton");
		Assert.Equal(1, tower.level);
		Assert.Equal(crystal, LevelTests.Crystal);
		Host.Run("click UpgradeButton");
		Assert.Equal(2, tower.level);
		Assert.Equal(Building.State.Working, tower.state);
		Assert.Equal(crystal - cost, LevelTests.Crystal);
		Assert.Null(UnityEngine.Object.FindObjectOfType<BuildingPanel>());
	}

	[Fact]
	public void D3_AnUpgradeThePlayerCannotPayShowsItsCostInRedAndIsRefused()
	{
		var local = Host.Play("level06", save => save.BuildingLevel[BuildingKind.AntiGroundSingle] = 2);
		var tower = Build(BuildingKind.AntiGroundSingle);
		Assert.True(local.Consume(new GameResources(0, LevelTests.Crystal - 10, 0)));
		Host.Run("click " + tower.name);
		Assert.Contains("[ff0000]", UnityEngine.Object.FindObjectOfType<BuildingPanel>().UpgradeLabel.text);
		Host.Run("click UpgradeButton", "click UpgradeButton", "wait 1");
		Assert.Equal(1, tower.level);
		Assert.Equal(10, LevelTests.Crystal);
	}

	[Fact]
	public void D3_TheFloatingUpgradeButtonUpgradesAndQueuesTheNextLevel()
	{
		Host.Play("level06", save => save.BuildingLevel[BuildingKind.AntiGroundSingle] = 3);
		var tower = Build(BuildingKind.AntiGroundSingle);
		int crystal = LevelTests.Crystal;
		int cost = tower.GetIngameUpgradeCost()[ResourceType.Crystal];
		Host.Run("click AntiGroundSingle");
		Assert.Equal(crystal - cost, LevelTests.Crystal);
		Host.RunUntil(() => tower.level == 2, 10);
		// After a tap the button keeps the next level queued and starts it once it is paid.
		Host.RunUntil(() => tower.level == 3 && tower.state == Building.State.Working, 10);
		Assert.Equal("3", GameObject.Find("InfoLabel").GetComponent<UILabel>().text);
	}

	[Fact]
	public void D4_DestroyingInThePopupFreesTheSlotAndCountsTheLoss()
	{
		// With a second kind on the ring, the other buttons bounce back when the slot is freed.
		Host.Play("level06", save => save.BuildingLevel[BuildingKind.Barracks] = 1);
		var tower = Build(BuildingKind.AntiGroundSingle);
		int crystal = LevelTests.Crystal;
		Host.Run("click " + tower.name, "click DestroyBuildingButton");
		Assert.Null(UnityEngine.Object.FindObjectOfType<BuildingPanel>());
		Assert.Equal("1", UnityEngine.Object.FindObjectOfType<DestroyConfirmPopup>().lvlLabel.text);
		Host.Run("click DestroyButton");
		var spawn = UnityEngine.Object.FindObjectOfType<BuildingSpawn>();
		Assert.Null(spawn.building);
		Assert.False(tower != null);
		Assert.Equal(1, The.Players.Local.gameInfo.BuildingsLost);
		// The campaign's buildings drop nothing (GoldSetup.BuildingDrop is empty).
		Assert.Equal(crystal, LevelTests.Crystal);
		// The free slot takes a new building from its ring.
		LevelTests.Build(BuildingKind.AntiGroundSingle);
		Assert.NotNull(spawn.building);
	}

	[Fact]
	public void D5_TheRallyPointButtonAndATouchMoveTheBarracksUnits()
	{
		var local = Host.Play("level06", save => save.BuildingLevel[BuildingKind.Barracks] = 1);
		var barracks = (Barracks)Build(BuildingKind.Barracks);
		Host.RunUntil(() => barracks.units.Count == 2, 5);
		// The first wave's monster is taken away, so the squad has nobody to fight.
		foreach (var enemy in LevelTests.Enemies())
			enemy.attackable.Hit(100000, DamageEffect.None, null, local);
		Host.Run("click " + barracks.name, "click SetRallyPointButton");
		Assert.Equal(UIStatus.SetRallyPoint, The.ui.uiStatus);
		// A tap on the finish, beyond the barracks' range: the point nearest to it within the range.
		Host.Run("click Finish");
		Assert.Equal(UIStatus.Normal, The.ui.uiStatus);
		Assert.Equal(barracks.Range, barracks.RallyPoint.GetRealPosition().x, 1);
		Host.Run("wait 2");
		Assert.All(barracks.units, unit => Assert.Equal(barracks.Range, unit.transform.position.x, 1));
	}
}
