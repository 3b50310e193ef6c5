using UnityEngine;

/// <summary>
/// Base of the game's components.
/// </summary>
public class Script : MonoBehaviour
{
	/// <summary>
	/// GetComponent that logs an error when the object lacks the component.
	/// </summary>
	protected T GetComponentAssert<T>() where T : Component
	{
		T component = GetComponent<T>();
		if (component == null)
		{
			Debug.LogError("No " + typeof(T).Name + " on " + name);
		}
		return component;
	}

	/// <summary>
	/// Brings the objects under this one in line with the current quality level.
	/// </summary>
	protected void UpdateQualitySettings()
	{
		foreach (QualityFilterLossless filter in GetComponentsInChildren<QualityFilterLossless>(true))
		{
			filter.CheckFilter();
		}
	}
}
