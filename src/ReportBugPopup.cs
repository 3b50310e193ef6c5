/// <summary>
/// Lets the player describe a problem; Send reports it with the statistics and closes.
/// </summary>
public class ReportBugPopup : IngamePopup
{
	protected override void ManualAwake()
	{
		SetLabel("Header", Localization.Get("ReportBug"));
		UIInput input = GuiWidgets.Child<UIInput>(transform, "Report");
		SetButton("Send", Localization.Get("Send"), () => {
			StatisticCollector.GenericEvent("bug_report " + input.value);
			StatisticCollector.Flush();
			Close();
		});
	}
}
