/*
 * Turns a character into a networked ragdoll on death and runs a respawn countdown. AnInstantDeath
 * spawns the ragdoll, copies the live pose onto it, and starts Dead. Dead marks the
 * maincharactercontrol on this object as dead, waits two seconds, lowers endTime, and once that
 * falls below zero moves the character to its spawn point and calls Respawn. It also shows the
 * remaining seconds in the bleeding text. Respawn puts the countdown back to 10 and stops Dead.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class InstantDeath  : MonoBehaviour{
	
	public Transform DeadWarriorRagdoll;
	public float endTime = 10;
	
	 		public void Start () {
	 			endTime = 10; 
	 			
	 }
	 		
	 		public void Respawn(){
	 			
	 			endTime = 10;
	 			// Stopping by name works only because Dead is started by its string name.
	 			StopCoroutine("Dead");
	 		}
			public void AnInstantDeath(float force ){
			
	  		Transform newRagdoll = (Transform)Network.Instantiate(DeadWarriorRagdoll, transform.position, transform.rotation,0); 
	 		CopyTransformsRecurse(transform, newRagdoll);
			StartCoroutine("Dead");
		
		}
		
		public IEnumerator Dead (){
				
				GetComponent<maincharactercontrol>().DebugInfo = "StraightDEAD!!!!!!!!!!!!!!!!!!";
				GetComponent<maincharactercontrol>().MeshActivation = false;
				GetComponent<maincharactercontrol>().EnableHealing = false;
				GetComponent<maincharactercontrol>().RagdollStopped = false;
				GetComponent<maincharactercontrol>().isDead = true;
						yield return new WaitForSeconds (2);
						// The decrease is scaled by the frame time, so one pass removes only a
						// fraction of a second.
						endTime -= 1*Time.deltaTime;
						if (endTime < 0) {
						 	endTime = 0;	
							
							GetComponent<maincharactercontrol>().MainCharacter.transform.position = GetComponent<maincharactercontrol>().SpawnPoint.transform.position;
							Respawn();
						}
						
						// The text shows the countdown rounded to whole seconds.
						GetComponent<maincharactercontrol>().BleedingText.guiText.text = "Respawning In: " + Mathf.Round(endTime);
						
						}

	
	
	/// <summary>
	/// Each child of the destination is matched to a child of the source with the same name.
	/// Destination children with no match keep their own pose.
	/// </summary>
	public void CopyTransformsRecurse (Transform src, Transform dst) {
  		dst.position = src.position;
  		dst.rotation = src.rotation;
	 	
  		 foreach (Transform child in dst) {
  				  // Match the transform with the same name
  				
   				  Transform curSrc = src.Find(child.name);
   				  
    			if (curSrc){
    			CopyTransformsRecurse (curSrc, child);
    			
   		 }
   		}
	}

}
