/// <summary>
/// What a share to the social network tells about.
/// </summary>
public enum ShareActionTypes
{
    Win,
    LevelUp,
    UnlockBuilding,
    UnlockMonster,
    UnlockSpell,
    UpgradeBuilding,
    UpgradeMonster,
    UpgradeSpell,
    CollectArtifact,
    BonusDaily,
    BonusOneTime,
    BonusPerDay,
    BonusReferral,
    BonusVip,
    BuyItem,
    BuyVip
}
