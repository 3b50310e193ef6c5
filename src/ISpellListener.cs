/// <summary>
/// The spell's view (an ability button): Spell reports its state, cooldown and cost here.
/// </summary>
public interface ISpellListener
{
	void AnimatePrice(GameResources price);
	void HideSpellInProcess();
	void ShowSpellInProcess();
	void ResetCooldown();
	void SetSpellStage(int stage);
	void SetState(SpellState state);
	void SpellStateChanged(SpellState oldState, SpellState newState);
	void UpdateCooldownPercent(float percent, int seconds);
}
