using System.Collections.Generic;

/// <summary>
/// What holds spendable resources; PlayerClass implements it over its match resources and the
/// session's gold.
/// </summary>
public abstract class IGameResources
{
	public abstract int this[ResourceType key] { get; set; }

	public abstract int GetTotalResources();

	public abstract bool Consume(ResourceType type, int amount);

	public abstract bool Consume(Dictionary<ResourceType, int> requirements);

	public abstract void Increase(ResourceType type, int amount);

	public abstract void Increase(Dictionary<ResourceType, int> gameResources);

	public abstract void Decrease(ResourceType type, int amount);

	public abstract void Decrease(Dictionary<ResourceType, int> gameResources);

	public abstract bool Fits(Dictionary<ResourceType, int> requirements, Attackable caster = null);

	public abstract bool Fits(Dictionary<ResourceType, int> requirements, ResourceType checkResource);
}
