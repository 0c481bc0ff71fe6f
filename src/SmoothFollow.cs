using UnityEngine;

/// <summary>
/// The follow camera: each LateUpdate it keeps its camera distance behind and height above the target,
/// looking at it. The warrior tunes distance and height.
/// </summary>
[System.Serializable]
public class SmoothFollow : MonoBehaviour {

	public Transform target;
	public static float distance = 10;
	public static float height = 5;

	public void LateUpdate () {
		if (!target)
			return;
		transform.position = target.position - target.forward * distance + Vector3.up * height;
		transform.LookAt(target);
	}
}
