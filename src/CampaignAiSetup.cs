/*
 * Per-campaign tuning tables for the computer side's skirmish AI and hero, each a Dictionary from
 * Campaign to lfloat. The static constructor fills all seven tables once, before the class is
 * first used. Only HumanCampaign, NatureCampaign, AliensCampaign and DemoCampaign get entries, so
 * an indexer lookup with any other Campaign, such as Campaign.None, throws KeyNotFoundException.
 * Plain numbers become lfloat through an implicit conversion. Richer values are lfloat objects
 * given Curve entries by collection initializer, and elsewhere in this program lfloat values are
 * read with GetIntValue(index, DifficultyLevel).
 */
using System.Collections.Generic;

// ReSharper disable once CheckNamespace
public static class CampaignAiSetup
{
	/// <summary>
	/// These fields are public and not readonly, so other code can replace a table or change its
	/// entries after the static constructor has run.
	/// </summary>
	public static Dictionary<Campaign, lfloat> ComputerSkirmishAiEnabled;

	public static Dictionary<Campaign, lfloat> ComputerSkirmishAiInitalTier;
	public static Dictionary<Campaign, lfloat> ComputerSkirmishAiMaxTier;

	public static Dictionary<Campaign, lfloat> ComputerHeroEnabled;
	public static Dictionary<Campaign, lfloat> ComputerHeroLevel;

	public static Dictionary<Campaign, lfloat> ComputerHeroRespawnInterval;
	public static Dictionary<Campaign, lfloat> ComputerHeroRespawnStartTime;

	static CampaignAiSetup()
	{
		// HumanCampaign starts from a base of 0 with one Curve whose first two arguments are 3 and
		// int.MaxValue. The other three campaigns use the constant 1.
		ComputerSkirmishAiEnabled = new Dictionary<Campaign, lfloat>
		{
			{Campaign.HumanCampaign, new lfloat(0f) {new Curve(3, int.MaxValue, 1f)} },
			{Campaign.NatureCampaign, 1},
			{Campaign.AliensCampaign, 1},
			{Campaign.DemoCampaign, 1}
		};
		ComputerSkirmishAiInitalTier = new Dictionary<Campaign, lfloat>
		{
			{Campaign.HumanCampaign, 1.5f},
			{Campaign.NatureCampaign, 1.5f},
			{Campaign.AliensCampaign, 1.5f},
			{Campaign.DemoCampaign, new lfloat(0f) {new Curve(1, 1, 1.5f), new Curve(2, 3, 1.5f)} },
		};
		// The first three campaigns share the same seven curves. Their first two arguments cover
		// consecutive spans 1–4, 5–7, 8–10 and so on up to 20–int.MaxValue, while the third
		// argument steps from 1 to 4 by 0.5. DemoCampaign uses two spans: 1.5 for 1–1 and 3.5 from
		// 2 upward.
		ComputerSkirmishAiMaxTier = new Dictionary<Campaign, lfloat>
		{
			{Campaign.HumanCampaign, new lfloat(0f) {new Curve(1, 4, 1), new Curve(5, 7, 1.5f), new Curve(8, 10, 2), new Curve(11, 13, 2.5f), new Curve(14, 16, 3), new Curve(17, 19, 3.5f), new Curve(20, int.MaxValue, 4)} },
			{Campaign.NatureCampaign, new lfloat(0f) {new Curve(1, 4, 1), new Curve(5, 7, 1.5f), new Curve(8, 10, 2), new Curve(11, 13, 2.5f), new Curve(14, 16, 3), new Curve(17, 19, 3.5f), new Curve(20, int.MaxValue, 4)} },
			{Campaign.AliensCampaign, new lfloat(0f) {new Curve(1, 4, 1), new Curve(5, 7, 1.5f), new Curve(8, 10, 2), new Curve(11, 13, 2.5f), new Curve(14, 16, 3), new Curve(17, 19, 3.5f), new Curve(20, int.MaxValue, 4)} },
			{Campaign.DemoCampaign, new lfloat {new Curve(1, 1, 1.5f), new Curve(2, int.MaxValue, 3.5f)} },

		};
		ComputerHeroEnabled = new Dictionary<Campaign, lfloat>
		{
			{Campaign.HumanCampaign, new lfloat {new Curve(4, int.MaxValue, 1)} },
			{Campaign.NatureCampaign, new lfloat(1f) {new Curve(8, 8, -1f)} },
			{Campaign.AliensCampaign, new lfloat(1f)},
			{Campaign.DemoCampaign, new lfloat(2f, int.MaxValue, 1)}
		};
		// Every campaign gets one five-argument Curve per difficulty, from Easy to Insane. The
		// fourth argument rises by 5 per step: from -15 to 0 for HumanCampaign and DemoCampaign,
		// and from -10 to 5 for NatureCampaign and AliensCampaign. Only DemoCampaign's last
		// argument is 0.
		ComputerHeroLevel = new Dictionary<Campaign, lfloat>
		{
			{
				Campaign.HumanCampaign, new lfloat() 
				{new Curve(DifficultyLevel.Easy, 4, int.MaxValue, -15, 1),
				new Curve(DifficultyLevel.Normal, 4, int.MaxValue, -10, 1),
				new Curve(DifficultyLevel.Hard, 4, int.MaxValue, -5, 1),
				new Curve(DifficultyLevel.Insane, 4, int.MaxValue, 0, 1)}
			},
			{
				Campaign.NatureCampaign, new lfloat() 
				{new Curve(DifficultyLevel.Easy, 1, int.MaxValue, -10, 1),
				new Curve(DifficultyLevel.Normal, 1, int.MaxValue, -5, 1),
				new Curve(DifficultyLevel.Hard, 1, int.MaxValue, 0, 1),
				new Curve(DifficultyLevel.Insane, 1, int.MaxValue, 5, 1)}
			},
			{
				Campaign.AliensCampaign, new lfloat() 
				{new Curve(DifficultyLevel.Easy, 1, int.MaxValue, -10, 1),
				new Curve(DifficultyLevel.Normal, 1, int.MaxValue, -5, 1),
				new Curve(DifficultyLevel.Hard, 1, int.MaxValue, 0, 1),
				new Curve(DifficultyLevel.Insane, 1, int.MaxValue, 5, 1)}
			},
			{
				Campaign.DemoCampaign, new lfloat() 
				{new Curve(DifficultyLevel.Easy, 2, int.MaxValue, -15, 0),
				new Curve(DifficultyLevel.Normal, 2, int.MaxValue, -10, 0),
				new Curve(DifficultyLevel.Hard, 2, int.MaxValue, -5, 0),
				new Curve(DifficultyLevel.Insane, 2, int.MaxValue, 0, 0)}
			}
		};
		ComputerHeroRespawnInterval = new Dictionary<Campaign, lfloat>
		{
			{Campaign.HumanCampaign, new lfloat(0f){new Curve(4, int.MaxValue, 15f, 0f)} },
			{Campaign.NatureCampaign, 15f},
			{Campaign.AliensCampaign, 15f},
			{Campaign.DemoCampaign, new lfloat(0f){new Curve(2, int.MaxValue, 20, 0f)} }
		};
		ComputerHeroRespawnStartTime = new Dictionary<Campaign, lfloat>
		{
			{Campaign.HumanCampaign, new lfloat(0f){new Curve(4, int.MaxValue, 45f, 0f)} },
			{Campaign.NatureCampaign, 45},
			{Campaign.AliensCampaign, 45},
			{Campaign.DemoCampaign, new lfloat(0f){new Curve(2, int.MaxValue, 60, 0f)} }
		};
	}
}
