using UnityEngine;

/// <summary>
/// Marks a renderer as map background, which the campaign map leaves out of its bounds.
/// </summary>
public class Background : MonoBehaviour
{
}
