/*
 * Empty component whose OnMouseDownManual handler does nothing.
 */
using UnityEngine;

class MouseDownStub : MonoBehaviour {

    void OnMouseDownManual()
    {
    }
   
}
