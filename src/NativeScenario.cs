using UnityEngine;

/// <summary>
/// A level's own script, placed in the scene or added by name from LevelConfig.Scenario. In dev
/// games its HumanPlayer and ComputerPlayer replace DevSetup's players. Subclasses hook the
/// level's story into the two calls GameLogic makes.
/// </summary>
public class NativeScenario : MonoBehaviour
{
	public InitialProgress HumanPlayer;
	public InitialProgress ComputerPlayer;

	/// <summary>
	/// Called once the game GUI is up, before the slots start.
	/// </summary>
	public virtual void OnGuiStart()
	{
	}

	/// <summary>
	/// Called when a campaign level starts, just before the waves.
	/// </summary>
	public virtual void OnStartLevel()
	{
	}
}
