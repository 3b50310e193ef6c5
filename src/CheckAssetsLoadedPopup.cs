using System;

/// <summary>
/// Waits for the network asset pack to load, then closes and runs the action that needed it.
/// </summary>
public class CheckAssetsLoadedPopup : IngamePopup
{
	private Action onComplete;

	public void SetOnCompleteAction(Action action)
	{
		onComplete = action;
		AssetBundleLoader.SetHighPriority(Pack.Network);
		SetLabel("Text", Localization.Get("LoadingAssets"));
	}

	protected override void ManualUpdate()
	{
		if (!AssetBundleLoader.IsPackLoaded(Pack.Network))
			return;
		Action action = onComplete;
		onComplete = null;
		Close();
		if (action != null)
			action();
	}
}
