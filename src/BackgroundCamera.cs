using UnityEngine;

/// <summary>
/// Marks the level camera that draws the background; GameLogic keeps a reference to it.
/// </summary>
public class BackgroundCamera : MonoBehaviour
{
}
