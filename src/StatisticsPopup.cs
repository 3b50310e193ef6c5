using System;

/// <summary>
/// End-of-level screen: the result and the game time, with Close (onClose, the way out) and,
/// when given, Prepare (upgrade screen) and Restart.
/// </summary>
public class StatisticsPopup : IngamePopup
{
	public void SetFinishState(StatisticsFinishState finishState)
	{
		// The peer leaving a network game counts as a win (Session.FinishLevel reports it so).
		bool win = finishState == StatisticsFinishState.WinOrLoseSkirmish && The.gameLogic != null
			&& (The.gameLogic.finishState == FinishState.Win || The.gameLogic.finishState == FinishState.Disconnected);
		SetLabel("Header", Localization.Get(win ? "Victory" : "Defeat"));
		if (The.gameLogic != null)
		{
			int seconds = (int)The.gameLogic.GetGameDuration();
			SetLabel("Time", string.Format(Localization.Get("GameTime"), seconds / 60, (seconds % 60).ToString("00")));
		}
	}

	public void SetActions(Action close, Action prepare, Action restart)
	{
		onClose = close;
		AddChoice("Prepare", prepare);
		AddChoice("Restart", restart);
	}

	/// <summary>
	/// A choice leaves without the close action.
	/// </summary>
	private void AddChoice(string name, Action action)
	{
		if (action == null)
			return;
		SetButton(name, Localization.Get(name), () => {
			onClose = null;
			Close();
			action();
		});
	}
}
