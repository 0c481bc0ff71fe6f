/*
 * Holds three behaviours for a networked game. RigidAssign turns NetworkRigidbody off on the
 * owner's copy and on, with a Remote suffix on the name, on other peers. ArrowScript flies an
 * arrow: it plays a looping whistle, receives its power by RPC, and on impact picks damage, score
 * and effects from the layer it hits and its own team tag. After a countdown in frames, the owner
 * destroys it over the network. CameraControls moves the camera between two points when the
 * target's ShootMode changes, allowing only one move at a time.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[ExecuteInEditMode]
public class RigidAssign  : MonoBehaviour{

	/// <summary>
	/// Unity calls this on each peer when the object is created through Network.Instantiate. isMine
	/// is true only on the peer that created it.
	/// </summary>
	public void OnNetworkInstantiate (NetworkMessageInfo msg) {
			if (networkView.isMine){
					Behaviour FalseNetScript = (Behaviour)GetComponent("NetworkRigidbody");
					FalseNetScript.enabled = false;
						
				}
			
			else {
					// Remote copies let NetworkRigidbody drive their motion from synced state.
					name = name + "Remote";
					Behaviour TrueNetScript = (Behaviour)GetComponent("NetworkRigidbody");
					TrueNetScript.enabled = true;
					
				}
			}
	}


[System.Serializable]
[ExecuteInEditMode]
public class ArrowScript  : MonoBehaviour{
	public float TheArrowPower; 
	public float timer = 1000;
	public Transform theSender;
	public int score;
	public Transform getParent;
	public AudioClip thud;
	public AudioClip whistling;
	public Transform bloodBurst;
	public Transform smokeBurst;


	public void Awake(){
			// Moves the centre of mass to local (0, 1, 0.5), away from the pivot.
			rigidbody.centerOfMass = new Vector3(0, 1, 0.5f);
			// The timer counts frames, not seconds. For example, 1000 frames is about 16.7 seconds
			// at 60 fps.
			timer = 1000;
			audio.clip = whistling;
			audio.Play();
			audio.loop = true;
			// Both bursts are stopped here so that they play only on impact.
			bloodBurst.particleSystem.Stop();
			smokeBurst.particleSystem.Stop();
			
		}
	
	/// <summary>
	/// The shooter gets score credit and debug text. If it is null, both are skipped.
	/// </summary>
	public void Sender(Transform sender){
		theSender =  sender;
		}
		
	[RPC]
		public void ArrowPower(float power){
		
			TheArrowPower = power;
			
			if (theSender != null) {
				theSender.GetComponent<maincharactercontrol>().DebugInfo = "ArrowPower" + TheArrowPower;
				}
			}
			
		public void OnCollisionEnter(Collision hit){
			
			// The loop is switched off before the thud so the whistle does not restart.
			audio.loop = false;
			audio.Stop();
			audio.clip = thud;
			audio.PlayOneShot(thud);
			
			// && binds tighter than ||, so this matches a red arrow hitting layer 21 or a blue
			// arrow hitting layer 19. It handles a body hit worth 50 points.
			if (hit.gameObject.layer == 21 && transform.tag == "RedArrow" || hit.gameObject.layer == 19 && transform.tag == "BlueArrow"){
				// Parenting the arrow to the struck part and removing its physics makes it stick
				// and move with the body.
				transform.parent = hit.transform;
				Destroy(rigidbody);
				Destroy(transform.collider);
				score = 50;
								
				getParent = hit.transform.root;
				// LoseBlood is sent to all peers through the NetworkView on the victim's root,
				// with the arrow power as the amount.
				getParent.GetComponent<NetworkView>().RPC("LoseBlood", RPCMode.All, TheArrowPower);
														
				if (theSender != null){
					// The AddScore coroutine is started on the shooter's own component, so it runs
					// on the shooter's object.
					theSender.GetComponent<maincharactercontrol>().StartCoroutine(theSender.GetComponent<maincharactercontrol>().AddScore(score, TheArrowPower));
					}				
				
				// ArrowArray goes to the root and all its children, and is ignored where no
				// receiver exists.
				getParent.BroadcastMessage("ArrowArray", transform, SendMessageOptions.DontRequireReceiver);
				bloodBurst.particleSystem.Play();
			}
			
			// Layers 22 and 20 are the head-shot counterparts of the layers above. This branch is
			// worth 250 points.
			if (hit.gameObject.layer == 22 && transform.tag == "RedArrow" || hit.gameObject.layer == 20 && transform.tag == "BlueArrow"){
				transform.parent = hit.transform;
				rigidbody.useGravity = false;
				Destroy(rigidbody);
				Destroy(transform.collider);
				
				score = 250;
				
				
				getParent = hit.transform.root;
				
				// For a head shot, the power is overwritten before LoseBlood, so the damage is a
				// fixed 1000 whatever the draw strength.
				TheArrowPower = 1000;
				
				getParent.GetComponent<NetworkView>().RPC("LoseBlood", RPCMode.All, TheArrowPower);

				if (theSender != null){
					theSender.GetComponent<maincharactercontrol>().StartCoroutine(theSender.GetComponent<maincharactercontrol>().AddScore(score, TheArrowPower));
					theSender.GetComponent<maincharactercontrol>().StartCoroutine(theSender.GetComponent<maincharactercontrol>().TextBlank("HeadShot!"));
					}				
				
									
				
				getParent.BroadcastMessage("ArrowArray", transform, SendMessageOptions.DontRequireReceiver);
				bloodBurst.particleSystem.Play();
			}
			
			
			
			// The boar is recognised by object name and gets a Hit message carrying the shooter.
			if(hit.gameObject.name == "RhineBoar"){
				transform.parent = hit.transform;
				transform.parent.SendMessage("Hit", theSender, SendMessageOptions.DontRequireReceiver);
				rigidbody.useGravity = false;
				Destroy(rigidbody);
				Destroy(transform.collider);
				bloodBurst.particleSystem.Play();
			}
			
			
			// An arrow that hits the cart is parented to it so that it rides along.
			if (hit.gameObject.name == "Cart"){
				transform.parent = hit.transform;
				Destroy(rigidbody);
				Destroy(transform.collider);
				smokeBurst.particleSystem.Play();
			}
			
			else {
				Destroy(rigidbody);
				Destroy(transform.collider);
				smokeBurst.particleSystem.Play();
				
			}

		}
			
		public void Update () {
			// One unit is subtracted per frame, not per second.
			timer -= 1;
			if (timer < 0) {
							timer = 0;		
							DestroyArrow();
				} 
		}


	public void DestroyArrow(){
		
		// Only the owning peer may call Network.Destroy, so other copies wait for its removal.
		if (networkView.isMine){
			Network.Destroy(gameObject);
		
		}
	}
}


[System.Serializable]
public class CameraControls : MonoBehaviour{
	public Transform startPoint;	
	public Transform endPoint;	
	public Transform target;	
	public Transform HeadPivot;
	/// <summary>
	/// The flag blocks new zooms while one is running, both in Update and at the start of Zoom.
	/// </summary>
	private bool isMoving = false;	
	private bool atStart = true;	

	public void Start () {
		transform.position = startPoint.position;				
		transform.LookAt(target);								
	}

	public void Update () {
		if (!isMoving){
		// Entering Shooting zooms toward endPoint, while idle or Crouching zooms back. Any other
		// ShootMode leaves the camera where it is.
		if(atStart == true && target.GetComponent<maincharactercontrol>().ShootMode == "Shooting"){ 
			StartCoroutine(Zoom(true));											
			atStart = false;																						
		}
		
		else if(atStart == false && target.GetComponent<maincharactercontrol>().ShootMode == "idle"){ 
			StartCoroutine(Zoom(false));											
			atStart = true;																						
		}
		else if(atStart == false && target.GetComponent<maincharactercontrol>().ShootMode == "Crouching"){ 
			StartCoroutine(Zoom(false));											
			atStart = true;																						
		}
	
		}
	}

	
	public IEnumerator Zoom (bool forward) {
		if (isMoving)
			yield break;																

		isMoving = true;														

		
		// Swaps the two ends so that a backward zoom runs from endPoint to startPoint.
		Transform currentStart = !forward ? endPoint : startPoint;						
		Transform currentEnd = !forward ? startPoint : endPoint;							

		// The loop runs for about 0.2 seconds of frame time. Lerp clamps its factor to 1, so the
		// move finishes early. For example, at t = 0.1, SmoothStep gives 0.028 × 20 = 0.56, and by
		// t = 0.15 it exceeds 1.
		for(float t = 0; t < 0.2f;t += Time.deltaTime){					
			float lerpValue = Mathf.SmoothStep(0, 20, t);					
			transform.position =													
				Vector3.Lerp(currentStart.position, currentEnd.position, lerpValue);
          
             yield return null;												
		}
		
		// Rotation is snapped only on the way back. A forward zoom keeps the current rotation.
		if(forward == false){
				transform.rotation = currentEnd.rotation;
				}																
		// The final position is snapped so the camera ends exactly on the target point whatever
		// the frame timing.
		transform.position = currentEnd.position;									
		isMoving = false;														
	}
}
