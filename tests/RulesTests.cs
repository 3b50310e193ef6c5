/*
 * Checks plain rule code with no server or scene: ProtectedResources consumes a cost only when
 * every resource suffices, GameResourcesLevel scales its costs by level, campaigns find levels by
 * name, index and number, and a win count sets the monster level bonus.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>The resource arithmetic and the campaign and difficulty lookups the jobs rest on.</summary>
public class RulesTests
{
	[Fact]
	public void ResourcesAreTakenOnlyWhenAllOfThemAreThere()
	{
		var resources = new ProtectedResources(new GameResources(100, 20, 0));
		var cost = new GameResources(60, 30, 0);
		var lacking = new HashSet<ResourceType>();

		// With 100 wood and 20 crystal against a cost of 60 and 30, crystal is the only shortfall,
		// so it alone lands in the lacking set and the failed Consume leaves wood at 100.
		Assert.False(resources.Fits(cost, null, lacking));
		Assert.Equal(new[] { ResourceType.Crystal }, lacking.ToArray());
		Assert.False(resources.Consume(cost));
		Assert.Equal(100, resources[ResourceType.Wood]);

		// Crystal rises to 30, so the cost fits: wood goes from 100 to 40 and crystal from 30 to
		// 0.
		resources.Increase(ResourceType.Crystal, 10);
		Assert.True(resources.Consume(cost));
		Assert.Equal(40, resources[ResourceType.Wood]);
		Assert.Equal(0, resources[ResourceType.Crystal]);

		// Taking 100 from the remaining 40 wood ends at 0, not below it.
		resources.Decrease(ResourceType.Wood, 100);
		Assert.Equal(0, resources[ResourceType.Wood]);
	}

	[Fact]
	public void LevelledCostsFollowTheirCurves()
	{
		var level = new GameResourcesLevel(new lfloat(10, 5), new lfloat(4, 1), new lfloat(0, 0));
		var first = level.MakeLevel(1);
		var third = level.MakeLevel(3);
		Assert.Equal(lfloat.GetIntValue(level[ResourceType.Wood], 3), third[ResourceType.Wood]);
		Assert.True(third[ResourceType.Wood] > first[ResourceType.Wood]);
		Assert.True(third.GetTotalResources() > first.GetTotalResources());
	}

	[Fact]
	public void CampaignLevelsAreFoundByNameIndexAndNumber()
	{
		var human = CampaignSetup.Campaigns[Campaign.HumanCampaign];
		var level = human.GetLevelByName("level03");
		Assert.NotNull(level);
		Assert.Equal(level.Index, human.GetLevelIndex("level03"));
		Assert.Equal("level03", human.GetLevelName(level.Index));
		Assert.Equal("None", human.GetLevelName(-1));
		Assert.Equal(3, CampaignLevelIndex.GetLevelNumber(Campaign.HumanCampaign, 3));
		Assert.Equal(28, CampaignLevelIndex.GetLevelNumber(Campaign.NatureCampaign, 3));
	}

	[Fact]
	public void MonstersGrowStrongerEveryFiveWins()
	{
		// The asserted results match one level per five whole wins: 4 wins give 0 and 12 wins give
		// 2.
		Assert.Equal(0, DifficultyLevelsSetup.GetAddMonsterLevelByEveryWin(4));
		Assert.Equal(2, DifficultyLevelsSetup.GetAddMonsterLevelByEveryWin(12));
	}
}
