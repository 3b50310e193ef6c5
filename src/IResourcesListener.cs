/// <summary>
/// Registered with GuiBase.AddResourceListener; told when gold, rubies or lives may have changed.
/// </summary>
public interface IResourcesListener
{
	void UpdateResources();
}
