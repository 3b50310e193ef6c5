using System.Collections.Generic;
using System.Text;

/// <summary>
/// One kind of artifact: where it works, its prices and how it changes spells, per artifact
/// level. The optional tables may be null (see Artifact and ArtifactInShop).
/// </summary>
public class ArtifactsConfig
{
	public Race Race;
	public ArtifactSlot Slot;
	public bool CanSell = true;
	public int MaxArtifactLevel = 1;

	public lfloat BuyPriceGold = new lfloat(0);
	public lfloat SellPriceGold;
	public lfloat UpgradeCostGold;
	public lfloat UpgradeProbability = new lfloat(1);
	public lfloat RepairCostRubies = new lfloat(0);
	public lfloat ShopArtifactLevelMin;
	public lfloat ShopArtifactLevelMax;

	/// <summary>
	/// What the artifact adds to each spell parameter, by artifact level.
	/// </summary>
	public Dictionary<SpellKind, Dictionary<SpellParamKind, lfloat>> SpellParams = new Dictionary<SpellKind, Dictionary<SpellParamKind, lfloat>>();

	/// <summary>
	/// Floored to a multiple of ten, as Artifact.GetBuyPrice.
	/// </summary>
	public int GetArtifactBuyPrice(int level)
	{
		return UnityEngine.Mathf.FloorToInt(BuyPriceGold.GetValue(level) / 10f) * 10;
	}

	/// <summary>
	/// One line per spell parameter the artifact changes at this level, e.g. "Lightning AttackDamage +12".
	/// </summary>
	public string ArtifactDescription(ArtifactKind artifactKind, int level, SessionPlayer player)
	{
		var result = new StringBuilder();
		foreach (KeyValuePair<SpellKind, Dictionary<SpellParamKind, lfloat>> spell in SpellParams)
		{
			foreach (KeyValuePair<SpellParamKind, lfloat> param in spell.Value)
			{
				result.AppendLine(Localization.Get(spell.Key.ToString()) + " " + Localization.Get(param.Key.ToString()) + " " + Utils.NormSigned(param.Value.GetValue(level)));
			}
		}
		return result.ToString().TrimEnd();
	}
}
