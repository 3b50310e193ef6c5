using System.Collections.Generic;

/// <summary>
/// The partner (store or social network) this build is published through, and its settings.
/// </summary>
internal static class PartnerSetup
{
	public static string Partner = "Standalone";

	public static Dictionary<string, PartnerConfig> Partners = new Dictionary<string, PartnerConfig>
	{
		{
			"Standalone", new PartnerConfig
			{
				ProfilesEnabled = true,
				KeyOptionsEnabled = true,
				FullMultiplayer = true,
				Prices = new Dictionary<ItemType, ItemPrice>
				{
					{ ItemType.purchase_rubies, new ItemPrice(0.99f, 100, 0, 0.99f, 1) },
					{ ItemType.premium_account, new ItemPrice(4.99f, 0, 0, 4.99f, 2) },
				},
			}
		},
	};

	public static PartnerConfig CurrentPartnerConfig
	{
		get { return Partners[Partner]; }
	}
}
