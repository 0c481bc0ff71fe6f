using UnityEngine;
using System.Collections;

/// <summary>
/// Boar AI driven by flags: attacking, stopLooking and its own dead flag gate movement, patrol and
/// animation. Three arrow hits kill it.
/// </summary>
[System.Serializable]
[ExecuteInEditMode]
public class RhineBoar : MonoBehaviour {
	
	public string animationState;
	public bool dead;
	public bool attacking; //True when attacking the player
	public Transform wayPoint1; //Way point to look at
	public Transform wayPoint2; //Way point to look at
	public Transform wayPoint3; //Way point to look at
	public int arrowHits; // How many times the enemy has been hit
	public GameObject deadBoar; // Reference to the dead boar

	public bool spawnedBoar;

	public RaycastHit capsuleHit;
	public bool stopLooking;
	public float speed;
	public float minAngle;
	public float maxAngle = 10;
	public Transform lookPoint; // The point we are heading to
	/// <summary>
	/// Holds 1 to 4 from Random.Range(1, 5), whose integer upper bound is exclusive; OnTriggerEnter
	/// builds the waypoint name from it.
	/// </summary>
	public float randomPick; // The random value
	/// <summary>
	/// Prevents the same choice twice in a row; starting at 0 lets any first pick through.
	/// </summary>
	public float lastPick; // The old random value
	public bool stopAttacking;

	
	public void OnNetworkInstantiate (NetworkMessageInfo msg) {
		animationState = "Walking";
		networkView.RPC("callAnimation", RPCMode.AllBuffered, animationState);
		dead = false;
		spawnedBoar = false;
		arrowHits = 0;
		lastPick = 0;
		attacking = false;
		transform.FindChild("Root").renderer.enabled = true;
		// Waypoints are found by exact scene name; if one is absent its field stays null and
		// picking it leaves lookPoint null, which stops movement in Update.
		Transform[] allObjects = (Transform[])FindObjectsOfType(typeof(Transform));
		for (var i = 0; i < allObjects.Length; i++) 
		{
		
			if (allObjects[i].name == "RhineBoarWayPoint1")
				wayPoint1 = allObjects[i]; //Return the way point 1 Transform
			
			if (allObjects[i].name == "RhineBoarWayPoint2")
				wayPoint2 = allObjects[i]; //Return the way point 2 Transform
			
			if (allObjects[i].name == "RhineBoarWayPoint3")
				wayPoint3 = allObjects[i]; //Return the way point 3 Transform
		} 

		Patrol(); //Start the Patrol Sequence
		Walking();
	}

	public void Start () {
		animationState = "Walking";
		networkView.RPC("callAnimation", RPCMode.AllBuffered, animationState);
		dead = false;
		spawnedBoar = false;
		arrowHits = 0;
		attacking = false;
		transform.FindChild("Root").renderer.enabled = true;
		Transform[] allObjects = (Transform[])FindObjectsOfType(typeof(Transform));
		for (var i = 0; i < allObjects.Length; i++) 
		{
			
			if (allObjects[i].name == "RhineBoarWayPoint1")
				wayPoint1 = allObjects[i]; //Return the way point 1 Transform
			
			if (allObjects[i].name == "RhineBoarWayPoint2")
				wayPoint2 = allObjects[i]; //Return the way point 2 Transform
			
			if (allObjects[i].name == "RhineBoarWayPoint3")
				wayPoint3 = allObjects[i]; //Return the way point 3 Transform
		} 
		
		lastPick = 0;
		Patrol(); //Start the Patrol Sequence
		Walking();
	}

	public void Update () {

			// We check if we have been hit enough times to die
		if (arrowHits>=3 ) 
			StartCoroutine(Dead());

		if (dead==false && stopLooking == false && lookPoint != null) {
			transform.LookAt(lookPoint); // Look at the point
			transform.Translate(Vector3.forward * Time.deltaTime * speed);
		}
	}

	public void FixedUpdate () {
		if (dead==false) { // We are still playing
		
			//Lock the rotation for the RhineBoar on the z axis
			float Zed = Mathf.LerpAngle(this.transform.eulerAngles.z, 0, Time.time);
			transform.eulerAngles = new Vector3(Zed, this.transform.eulerAngles.y, Zed);
		}
	}

	public void Patrol () {
		if (attacking == false && dead == false) { // We are not fighting and we havent died
			// The roll is repeated until it differs from lastPick, so one branch always runs.
			do randomPick = Random.Range(1, 5); //Create random value
			while (randomPick == lastPick);
			
			if(randomPick == 1 && lastPick!=1) { //Check if we are not repeating the same patrol path
				lookPoint = wayPoint1; 
				lastPick = randomPick;
				Walking(); //Start the walking animation
			}
			
			if(randomPick == 2 && lastPick!=2) { //Check if we are not repeating the same patrol path
				lookPoint = wayPoint2;
				lastPick = randomPick;
				Walking(); //Start the walking animation
			}
			
			if(randomPick == 3 && lastPick!=3) { //Check if we are not repeating the same patrol path
				lookPoint = wayPoint3;
				lastPick = randomPick;
				Walking(); //Start the walking animation
			}
			
			// Pick 4 idles instead of walking; speed is zeroed so Update translates nothing while
			// idling.
			if(randomPick == 4 && lastPick!=4) { //Check if we are idling
				lastPick = randomPick;
				speed = 0;
				StartCoroutine("Idling"); //Stop and idle for 12 seconds
			}
		}
	}

	public IEnumerator Idling() {
		
		if (attacking == false && dead == false) { // We are not fighting and we havent died
			stopLooking = true;
			animationState = "idle";
			networkView.RPC("callAnimation", RPCMode.AllBuffered, animationState); // Call the idle animation
			yield return new WaitForSeconds(12); // Wait for 12 seconds
			// Patrol runs only when the wait ends, so attacking or dying during the 12 seconds
			// does not cancel it; Patrol itself then skips work if attacking or dead.
			Patrol(); // Begin another patrol
		}
	}

	public void Walking () {
		if (attacking == false && dead == false) { // We are not fighting and we havent died
			stopLooking = false;
			speed = 4; // set the speed to 4
			animationState = "Walking";
			networkView.RPC("callAnimation", RPCMode.AllBuffered, animationState);
		}
	}
	
	public IEnumerator Eating() {
		
		if (attacking == false && dead == false) { // We are not fighting and we havent died
			stopLooking = true;
			animationState = "Eating";
			networkView.RPC("callAnimation", RPCMode.AllBuffered, animationState);
			yield return new WaitForSeconds(12); // Wait 12 seconds while eating
			Patrol(); // Begin another patrol once we have finish eating
		}
	}
	
	/// <summary>
	/// The attack clip plays once, then the boar drops back to patrol and ignores players for 10
	/// seconds via stopAttacking.
	/// </summary>
	public IEnumerator Strike() {
        animationState = "Attacking";
		networkView.RPC("callAnimation", RPCMode.AllBuffered, animationState); // Call the attacking animation

		stopLooking = false;
		attacking = false; 
		stopAttacking = true;
		Patrol();
		yield return new WaitForSeconds(10);
		stopAttacking = false;
    }

	/// <summary>
	/// Each hit counts towards the three that kill, and turns the boar to charge the sender at
	/// speed 20.
	/// </summary>
	public void Hit (Transform theSender) {
		arrowHits++; // Increase the times we have been hit
		attacking = true; // We are attacking the player
		stopLooking = false;

		animationState = "Running";
		networkView.RPC("callAnimation", RPCMode.AllBuffered, animationState);
		
		lookPoint = theSender; //Look at the attacker
        speed = 20; // Increase our speed

	}

	public void OnTriggerEnter (Collider trig) {
		// If we reach at any way point, start eating for 12 seconds
		if (trig.gameObject.name == "RhineBoarWayPoint" + randomPick.ToString() && attacking == false && dead == false) {
			stopLooking = true;
			StartCoroutine("Eating");
		}

		// If we are looking for any player on our view, start attacking!
		if ((trig.gameObject.layer == 15 || trig.gameObject.layer == 16)&& dead == false && stopAttacking == false) {
			// Stopping by name works only because Eating was started with the string overload.
			StopCoroutine("Eating"); // Stop our eating process
			stopLooking = false;
			attacking = true;
			lookPoint = trig.transform;
            speed = 20; // Increase our speed

			animationState = "Running";
			networkView.RPC("callAnimation", RPCMode.AllBuffered, animationState);

		

		}
	}

	public void OnTriggerExit (Collider exit) {

		if ((exit.gameObject.layer == 15 || exit.gameObject.layer == 16)) {  // If the player has left our view resume patrolling
			stopLooking = false;
			attacking = false;
			Patrol();
		}
	}
	
	/// <summary>
	/// Update starts this every frame while arrowHits is at least 3; resetting arrowHits below
	/// stops further starts.
	/// </summary>
	public IEnumerator Dead () {
		StopCoroutine("Attacking");
		dead = true; // make us dead
		


		transform.FindChild("Root").renderer.enabled = false; //Hide our mesh
		// Before Destroy(rigidbody), the comment's reason is that the body would otherwise float
		// forever if it lands outside the world.
		Destroy(rigidbody); // Remove the rigidbody so the boar doesnt float forever if it lands outside the world
		
		// We spawn only one of our BoarSquash prefab
		if (spawnedBoar==false && networkView.isMine) {
			Network.Instantiate(deadBoar, transform.position, transform.rotation, 0);
			spawnedBoar = true;
		}

		arrowHits = 0; // Reset our hit value
		// Respawn happens 25 seconds after death, and only the owner removes the networked boar.
		yield return new WaitForSeconds(25); // Wait 25 seconds
		// The spawn point must be named exactly "RhineBoarSpawnPoint"; Find throws if missing. The
		// "RandomSpawn" message is optional to receive.
		GameObject.Find("RhineBoarSpawnPoint").SendMessage("RandomSpawn", SendMessageOptions.DontRequireReceiver); // Spawn a new boar
		if (networkView.isMine)
			Network.Destroy(gameObject); // Destroy our boar
	}

	// This is our network call. 
	[RPC]
	public void callAnimation(string Stance, NetworkMessageInfo info) {
		// Unknown stance strings are ignored silently; "idle" is lowercase, unlike the others.
		if (Stance == "idle")
			PerformAction(BoarEnumVal.idle);
		else if (Stance == "Running")
			PerformAction(BoarEnumVal.Running);
		else if (Stance == "Walking")
			PerformAction(BoarEnumVal.Walking);
		else if (Stance == "Attacking")
			PerformAction(BoarEnumVal.Attacking);
		else if (Stance == "Eating")
			PerformAction(BoarEnumVal.Eating);
	}

	public void PerformAction(BoarEnumVal currentState) {
		switch (currentState) {
		case BoarEnumVal.idle:
			animation["idle"].wrapMode = WrapMode.Loop;
			animation.CrossFade("idle", .5f);
			break;
			
		case BoarEnumVal.Running:
			animation["run"].wrapMode = WrapMode.Loop;
			animation.CrossFade("run", .3f);
			break;
			
		case BoarEnumVal.Walking:
			animation["walk"].wrapMode = WrapMode.Loop;
			animation.CrossFade("walk", .7f);
			break;
			
		case BoarEnumVal.Attacking:
			animation["attack"].wrapMode = WrapMode.Once;
			animation.CrossFade("attack", .2f);
			break;
			
		case BoarEnumVal.Eating:
			animation["eat"].wrapMode = WrapMode.Loop;
			animation.CrossFade("eat", .9f);
			break;
		}
	}
}
