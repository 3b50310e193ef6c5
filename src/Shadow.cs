/*
 * Sets this object's height to the given y, keeping x and z.
 */
using UnityEngine;

public class Shadow : MonoBehaviour {
	public void ManualUpdate (float y) {
		transform.position = new Vector3(transform.position.x, y, transform.position.z);
	}
}
