/*
 * Turns this object's collider on or off from the given flag.
 */
using UnityEngine;

[System.Serializable]

public class ChangeAttributes  : MonoBehaviour{

	public void EnableCollider (bool on) {
		transform.collider.enabled = on;
	}
	
}
