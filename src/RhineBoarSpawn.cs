using UnityEngine;

[System.Serializable]
public class RhineBoarSpawn : MonoBehaviour {
	
	public GameObject theBoar;
	
	public void RandomSpawn () {
		// Group 0 is the network group used for all instantiation here.
		GameObject boar = (GameObject ) Network.Instantiate(theBoar, transform.position, transform.rotation, 0); // Network instantiate the boar
		// Renamed so scene lookups find it by a fixed name.
		boar.name  = "RhineBoar"; // Set the name of the RhineBoar
	}
}
