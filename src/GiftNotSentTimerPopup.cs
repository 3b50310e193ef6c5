/// <summary>
/// Closes itself when its gift timer reports that it has finished.
/// </summary>
public class GiftNotSentTimerPopup : IngamePopup {
    public GiftTimer timer;

    protected override void ManualStart() {
        timer.onTimerFinish = new System.Action(Close);
    }
}
