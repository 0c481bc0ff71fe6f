using UnityEngine;

[System.Serializable]
public class TerritoryHUD : MonoBehaviour {
	
	public void Update () {
		//if the scale of the area is at least 2
		//Send a message to the parent saying the area is secured
		if (transform.localScale.x >= 2) {
			transform.parent.SendMessage("AreaSecured", SendMessageOptions.DontRequireReceiver);
		}
	}
}
