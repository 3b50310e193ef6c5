using UnityEngine;

/// <summary>
/// Waits for bought rubies to arrive: it checks the balance every second and closes once it has
/// grown past the amount it started with.
/// </summary>
public class WaitingRubyPopup : IngamePopup
{
	private int startRubies;
	private float nextCheck;

	public void SetRubies(int rubies)
	{
		startRubies = rubies;
		SetLabel("Text", Localization.Get("WaitingForRubies"));
	}

	protected override void ManualUpdate()
	{
		if (Time.realtimeSinceStartup < nextCheck)
			return;
		nextCheck = Time.realtimeSinceStartup + 1;
		if (Session.IntegrationService.Get(WealthType.RUBIES) > startRubies)
		{
			GuiBase.UpdateResourceListeners();
			Close();
		}
	}
}
