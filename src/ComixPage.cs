/*
 * The speech balloon that Comix.AddPage registers and ShowBubble animates.
 */
using UnityEngine;

public class ComixPage : MonoBehaviour {
    public GameObject Baloon;
}
