/*
 * Scene references to gate nodes, finish node and gate icons.
 */
using System.Collections.Generic;
using UnityEngine;

public class GraphInfo : MonoBehaviour
{
    public List<Node> Gates;
    public Node Finish;
    public List<SpriteRenderer> GateIcons;
}
