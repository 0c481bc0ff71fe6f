/*
 * Raycasts from the main camera through the mouse each frame and moves this object to one unit
 * above the surface under the cursor.
 */
using UnityEngine;

[System.Serializable]


public class CursorHit  : MonoBehaviour{
	public Transform rayPoint;
	/// <summary>
	/// Because the field is static, other code can read the most recent hit.
	/// </summary>
	[System.NonSerialized]
	public static RaycastHit hit;
	
	private float offset = 1;
	
		public void LateUpdate(){
				
					
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			// On a miss, the object stays where it was.
			if( Physics.Raycast(ray, out hit)){
				
					transform.position = hit.point + offset*Vector3.up;
				}
				
			}
		}
