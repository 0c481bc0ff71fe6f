/*
 * Writes to the console the object that each new collision touches.
 */
using UnityEngine;

[System.Serializable]


public class Collisions  : MonoBehaviour{
	public void OnCollisionEnter(Collision hit){
			Debug.Log (hit.gameObject);
		}
		
	}
