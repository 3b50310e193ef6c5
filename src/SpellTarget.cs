/// <summary>
/// Whom a spell aims at; the player's support spells use OnFriend.
/// </summary>
public enum SpellTarget
{
	Enemy,
	OnFriend
}
