/*
 * Keeps a sorting order and a sorting layer name as serialized fields; the class has no logic.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RendererSortLayerScript : MonoBehaviour
{
    public int sortingOrder;

    public string sortingLayerName = string.Empty;
}
