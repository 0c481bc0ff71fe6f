/*
 * Drives one networked warrior, built on the legacy Unity API. Each frame it reads input to move a
 * CharacterController, turn the body and head, charge and fire a bow or throw a knife, and pick a
 * stance string that is sent to every peer by RPC; on each peer callAnimate maps that string to
 * PerformAction. LoseBlood floors the warrior. BleedOut runs on a timer and drains a health bar,
 * and Dying turns that bar into either a heal back to standing or a death, after which Dead counts
 * down and respawns the warrior. Territory capture works through static team counts that
 * PlayerCount RPCs change from trigger events; GainControl grows an indicator and AreaSecured
 * broadcasts the controlling team, which recolours six shared flags. BleedOut and GainControl run
 * only after Main has scheduled them with InvokeRepeating.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]

[ExecuteInEditMode]
public partial class maincharactercontrol : MonoBehaviour
{
	public float sensitivityX = 4;
	public float sensitivityY = 1;
	/// <summary>
	/// Movement multiplies the ground vector by this before its stance switch writes a new value,
	/// so each frame's move uses the value left by the previous frame's switch, by Shooting or by
	/// LateUpdate.
	/// </summary>
	private float runSpeed;
	public float topSpeed = 10f;
	public int speed;
	/// <summary>
	/// Upward velocity written into moveDirection.y when Jump is pressed on the ground; gravity
	/// then pulls it down by 100 every second.
	/// </summary>
	public float jumpSpeed = 0.2f;
	public float accelerationSpeed = 1.2f;
	public Transform MainCharacterControl;
	public CharacterController MainCharacter;
	/// <summary>
	/// Units per second subtracted from moveDirection.y every frame, whether grounded or not.
	/// </summary>
	private float gravity = 100f;
	/// <summary>
	/// Kept between frames so that y builds up under gravity while airborne; it is rebuilt from
	/// input only on frames where the controller is grounded.
	/// </summary>
	public Vector3 moveDirection = Vector3.zero;
	public GameObject ThisCamera;
	public Transform CamStartPoint;
	public Transform CamZoomPoint;
	public float Height = 25;
	public bool wasLocked;
	public bool isPaused;
	public bool inOptions;
	public bool releasePause;
	public GameObject SpawnPoint;
	public GameObject SpawnPoint2;
	public GameObject SpawnPoint3;
	public string Username;
	public TextMesh UsernameText;
	public string WarriorColour;
	public int score;
	public int scoreGrade;
	public GameObject scoreText;
	/// <summary>
	/// FixedUpdate sets this once airTime reaches jumpResistance; the next controller collision
	/// with anything not tagged Castle then kills the warrior.
	/// </summary>
	public bool tooHigh;
	/// <summary>
	/// Seconds spent airborne, counted in FixedUpdate and zeroed on every controller collision and
	/// on resuming from a menu.
	/// </summary>
	public float airTime;
	public RaycastHit HeightHit;
	public GUIStyle buttonStyle;
	public GUIStyle winInfoStyle;
	public bool powerIncrease;
	/// <summary>
	/// Bow charge. It grows while Fire1 is held, is clamped to maxWidth, is passed to Shoot on
	/// release and is then zeroed.
	/// </summary>
	private float thePower;
	public Rigidbody theArrow;
	public Rigidbody theKnife;
	public Transform arrowShootPoint;
	public Transform HeadLook;
	public float shotForce = 50;
	public Texture PowerBar;
	public GUIStyle PowerBarStyle;
	/// <summary>
	/// Integer copy of thePower, used directly as the pixel width of the POWER box in OnGUI.
	/// </summary>
	public int powerBarWidth;
	public GameObject cursorImage;
	public Texture BleedOutBar;
	public GUIStyle BleedBarStyle;
	/// <summary>
	/// Health while floored, and also the pixel width of the bleed bar. Kept between 0 and
	/// healthUpgrade; it reaches 0 only through bleeding or hits.
	/// </summary>
	private int BleedBarWidth;
	private float BleedBarSpeed = 100;
	private float HealSpeed = 150;
	public GUIStyle BleedEmptyStyle;
	/// <summary>
	/// Recomputed by each Dying call; while it is true BleedOut heals the bar instead of draining
	/// it.
	/// </summary>
	private bool StopBleed;
	/// <summary>
	/// False right after a floor-causing hit until WaitToHeal has waited; Dying requires it before
	/// Heal can stop the bleeding.
	/// </summary>
	public bool EnableHealing;
	/// <summary>
	/// Vertical shift of the aim point: arrowShootPoint looks 0.2 units below whatever the head ray
	/// hits.
	/// </summary>
	private float offset = -0.2f;
	[System.NonSerialized]
	public static RaycastHit SphereHit;
	public RaycastHit CameraRayHit;
	public RaycastHit hitFloor;
	public Transform TargetSphere;
	private bool SpawnedBlue;
	private bool SpawnedRed;
	public int ragdollsGenerated;
	public GameObject BleedingText;
	public GameObject UpgradeText;
	public GameObject PauseScreen;
	public GameObject BloodScreen;
	public GameObject PauseText;
	public string DeathText;
	public GUIStyle DeathTextStyle;
	public int CountDown = 10;
	/// <summary>
	/// Seconds left on the respawn countdown; Start and Respawn set it to 10 and Dead decrements
	/// it.
	/// </summary>
	public float endTime;
	/// <summary>
	/// Makes sure Dying plays the death sound and spawns the ragdoll only once per death; Respawn
	/// clears it.
	/// </summary>
	public bool die;
	public UnityScript.Lang.Array arrows = new UnityScript.Lang.Array();
	/// <summary>
	/// The stance string last chosen locally and sent through callAnimate.
	/// </summary>
	public string ShootMode;
	[System.NonSerialized]
	public static string OldShootMode;
	[System.NonSerialized]
	public static string animate;
	[System.NonSerialized]
	public static string old_AnimID;
	public bool Floored;
	public bool doIdle = true;
	public bool doRun = true;
	public bool doCrouch = true;
	public bool doShoot;
	public bool doJump = true;
	public bool doStab = true;
	public float runUpgrade;
	public float strafeUpgrade;
	/// <summary>
	/// Upper limit for thePower. It starts at 140 and each bow upgrade adds 15.
	/// </summary>
	public float maxWidth;
	public int healthUpgrade;
	/// <summary>
	/// Bow charge gained per second while Fire1 is held. It starts at 90 and each reload upgrade
	/// adds 10.
	/// </summary>
	public float barSpeed;
	/// <summary>
	/// Seconds of air time before a landing kills. It starts at 1.4 and each upgrade adds 0.1.
	/// </summary>
	public float jumpResistance;
	public float crawlUpgradeSpeed;
	public bool upgradeTime;
	public AnimEnumVal currentAnimation = AnimEnumVal.idle;
	public AnimEnumVal lastAnimation = AnimEnumVal.idle;
	/// <summary>
	/// String chosen by the input checks in Movement; the switch at the end of Movement dispatches
	/// on it.
	/// </summary>
	public string animationState;
	
	// Ragdoll Scripting
	public int StabCount;
	public Transform WarriorRagdoll;
	public Transform DeadWarriorRagdoll;
	public Transform warriorMesh;
	public Transform quiverMesh;
	public Transform bowMesh;
	public Transform arrowMesh;
	public Transform knifeMesh;
	public Transform neck;
	public Transform body;
	public Transform LUArm;
	public Transform LLArm;
	public Transform RUArm;
	public Transform RLArm;
	public Transform LThigh;
	public Transform LLeg;
	public Transform RThigh;
	public Transform RLeg;
	/// <summary>
	/// Mouse look and CharacterController movement happen only while this is true; death clears it.
	/// </summary>
	public bool RagdollStopped = true;
	public bool isDead;
	
	// Object Activation
	public string objectAnimations;
	public bool ShotOnFloor;
	public int arrowHits;
	/// <summary>
	/// Update compares this pair each frame and sends a buffered SubmitDeath RPC when
	/// MeshActivation has changed, so every peer shows or hides this warrior's meshes and limb
	/// colliders.
	/// </summary>
	public bool oldMeshActivation;
	public bool MeshActivation;
	/// <summary>
	/// Same change-detection pattern as the mesh flags, through SubmitLayer. Layer 15 is set for
	/// BlueWarrior, 16 for RedWarrior and 12 by Dead.
	/// </summary>
	public int oldObjectLayer;
	public int newObjectLayer;
	public bool spwnRag;
	public UnityScript.Lang.Array RagdollArray = new UnityScript.Lang.Array();
	
	public string DebugInfo;
	
	/// <summary>
	/// blueCount and redCount are static, so every warrior in the process shares one count per
	/// team, kept between 0 and 9 by PlayerCount.
	/// </summary>
	[System.NonSerialized]
	public static int blueCount;
	[System.NonSerialized]
	public static int redCount;
	public Color theColour;
	
	/// <summary>
	/// controlledBy holds the team named by the last Winning RPC; oldControl lets InformationText
	/// announce a change only once.
	/// </summary>
	[System.NonSerialized]
	public static string oldControl;
	[System.NonSerialized]
	public static string controlledBy;
	public bool insideArea;
	public bool doneTweening;
	public Transform territoryCol;
	
	/// <summary>
	/// Set together with controlledBy in LeadingTeam; OnGUI shows the control label whenever it is
	/// not empty.
	/// </summary>
	[System.NonSerialized]
	public static string theWinner;
	/// <summary>
	/// Makes the "eliminate more" hint appear once per visit to the territory; it is cleared when
	/// the warrior leaves the territory.
	/// </summary>
	public bool saidIt;
	
	/// <summary>
	/// The six flags are static, so LeadingTeam on any warrior recolours the same scene objects.
	/// </summary>
	[System.NonSerialized]
	public static GameObject theFlag1;
	[System.NonSerialized]
	public static GameObject theFlag2;
	[System.NonSerialized]
	public static GameObject theFlag3;
	[System.NonSerialized]
	public static GameObject theFlag4;
	[System.NonSerialized]
	public static GameObject theFlag5;
	[System.NonSerialized]
	public static GameObject theFlag6;
	public Material redFlagTexture;
	public Material blueFlagTexture;

	public bool inGrass;
	public bool inTallGrass;
	/// <summary>
	/// True while the trigger touches an object on the enemy team's layer; Stabbing throws a knife
	/// only while it holds.
	/// </summary>
	public bool StabArea;
	
	// Object Sounds //
	public AudioClip shootClip;
	public AudioClip pullBowClip;
	public AudioClip rustling;
	public AudioClip death;
	public AudioClip heartBeat;
	public AudioClip walking;
	public AudioClip breakBone;
	public AudioClip knifing;
	public AudioClip upgraded;
	public bool soundPlayed;

/// <summary>
/// Puts the warrior into its starting state, sets the baseline upgrade values, announces the player
/// to the network and picks the team layer. The RPCs are sent AllBuffered, so peers who connect
/// later replay them.
/// </summary>
public virtual void Start()
{	
	
	//Upgrades
	upgradeTime = false;
	runUpgrade = 25;
	strafeUpgrade = 7;
	barSpeed = 90;
	crawlUpgradeSpeed = 2;
	healthUpgrade = 300;
	
	// The bar starts full at the starting health of 300.
	BleedBarWidth = healthUpgrade; 
	
	maxWidth = 140;
	jumpResistance = 1.4f;
	
	endTime = 10;
	doIdle = true;
	doRun = true;
	doCrouch = true;
	doShoot = false;
	doJump = true;
	doStab = true;
	Floored = false;
	wasLocked = true;
	isDead = false;
	tooHigh = false;

	ShotOnFloor = false;
	die = false;
	isPaused = false;
	inOptions = false;
	releasePause = false;
	MeshActivation = true;
	oldMeshActivation = MeshActivation;
	RagdollStopped = true;
	arrowHits = 0;
	
	// The sensitivities come from the menu values; Shooting lowers them and Shoot or Respawn later
	// restores them.
	sensitivityX = MasterServerGUI.sensitivityXVal;
	sensitivityY = MasterServerGUI.sensitivityYVal;
	
	soundPlayed = false;
	
	DidLockCursor(true);
	
	// Scoring system
	score = 0;
	scoreGrade = 0;
	
	// Territory Colliders scale to 0 on scene start //
	territoryCol.localScale = Vector3.zero;
	
	// Everything is resumed to starting status //
	MasterServerGUI.runStatus = 1;
	// Every shared upgrade level starts again at 1 on load. In Upgrades the run, strafe and reload
	// upgrades stop once their level reaches 5.
	MasterServerGUI.strafeStatus = 1;
	MasterServerGUI.barStatus = 1;
	MasterServerGUI.healthStatus = 1;
	MasterServerGUI.crawlStatus = 1;
	MasterServerGUI.jumpResStatus = 1;
	MasterServerGUI.maxWidthStatus = 1;
	
	
	// Gain team colour on scene start //
	if(transform.gameObject.tag == "BlueWarrior")
	theColour = Color.blue;
	// theColour, chosen from the tag, is the colour that GainControl tweens the territory
	// indicator towards.
	if(transform.gameObject.tag == "RedWarrior")
	theColour = Color.red;

	// The flags that take the leading team's colour //
	theFlag1 = GameObject.Find("Flag1");
	// The flags are looked up by name once, here, and kept in the static fields that LeadingTeam
	// uses.
	theFlag2 = GameObject.Find("Flag2");
	theFlag3 = GameObject.Find("Flag3");
	theFlag4 = GameObject.Find("Flag4");
	theFlag5 = GameObject.Find("Flag5");
	theFlag6 = GameObject.Find("Flag6");

	// Move the Icon/logo, so its not visible ingame //
		Vector3 guiPosition = GameObject.Find("ConnectionGUI").transform.position;
		// Raising the ConnectionGUI object to y = 5 keeps its icon out of the game view.
		guiPosition.y = 5;
		GameObject.Find("ConnectionGUI").transform.position = guiPosition;

		UpgradeHelper();

		
		// TextBlank shows this hint and clears it 4 seconds later.
		StartCoroutine (TextBlank ("Capture the Stony Fortress Before the Time Runs Out to Win!"));
		
		oldControl = controlledBy;
		
		
		// Only the server resets the team counts. "Clear" with 0 sets both counts to zero, and the
		// buffered RPC makes late joiners replay the reset before any later enter or exit counts.
		if (Network.isServer == true) // Submit default number of Blue & Red Warriors from level load //
		{
			networkView.RPC("PlayerCount", RPCMode.AllBuffered, 0, "Clear");
		}
		
		// Username Text
		UsernameText.text = Username;
		
		// Leaderboard Data Submittal
		networkView.RPC("SubmitUser", RPCMode.AllBuffered, Username);
		// Reports this player's stored values with a score of 0 through the MasterServerGUI
		// coroutine.
		GameObject.Find("ConnectionGUI").GetComponent<MasterServerGUI>().StartCoroutine(GameObject.Find("ConnectionGUI").GetComponent<MasterServerGUI>().UpdateServerValues(MasterServerGUI.USERNAME,MasterServerGUI.SPEED,MasterServerGUI.STAB_POWER, MasterServerGUI.BLEED_OUT, MasterServerGUI.HEALING, MasterServerGUI.BOW_POWER, 0, MasterServerGUI.hostedLevelID));
		// An empty team name sets controlledBy and theWinner to empty. Neither flag branch in
		// LeadingTeam matches an empty name, so the flags keep their look and OnGUI hides the
		// control label.
		networkView.RPC("Winning", RPCMode.AllBuffered, string.Empty);
		// oldObjectLayer starts at 0, so the first Update sees this value as a change and sends it
		// to all peers.
		if (transform.gameObject.tag == "BlueWarrior")
			newObjectLayer = 15;
		if (transform.gameObject.tag == "RedWarrior")
			newObjectLayer = 16;
}

/// <summary>
/// Brings a dead warrior back. Dead calls it once endTime runs out, after moving the warrior to a
/// spawn point. StopCoroutine by name reaches the Dead coroutines because Update starts them by
/// name.
/// </summary>
public virtual  void Respawn()
{
		StopCoroutine("Dead");
		BloodScreen.guiTexture.enabled = false;
		Floored = false;
		isDead = false;
		soundPlayed = false;
			// Update sees this change and sends SubmitDeath(true), so every peer turns the
			// renderers and limb colliders back on.
			MeshActivation = true;
		endTime = 10;
		doIdle = true;
		doRun = true;
		doCrouch = true;
		doShoot = false;
		powerIncrease = false;
		doJump = true;
		doStab = true;
		Floored = false;
		tooHigh = false;
		ShotOnFloor = false;
		die = false;
		RagdollStopped = true;
		arrowHits = 0;
		airTime = 0;
		UsernameText.text = Username;
		
		sensitivityX = MasterServerGUI.sensitivityXVal;
		sensitivityY = MasterServerGUI.sensitivityYVal;
		
		// Territory Colliders scale to 0 on scene start //
		territoryCol.localScale = Vector3.zero;
		
		StartCoroutine(TextBlank(string.Empty));
	// Replaces layer 12, set by Dead, with the team layer, and Update sends the change to all
	// peers.
	if (transform.gameObject.tag == "BlueWarrior")
			newObjectLayer = 15;
		if (transform.gameObject.tag == "RedWarrior")
			newObjectLayer = 16;
}

// Win Conditions Text
public virtual  void OnGUI()
{
	// The control label is hidden once the game is over. The bars and the menu buttons are drawn
	// on every GUI event.
	if (!MasterServerGUI.gameOver)
	{
		if (theWinner != string.Empty)
		{
		   GUILayout.BeginArea(new Rect(20,20,600,200));
		   GUILayout.Label(string.Empty + theWinner + " currently has control of the fortress", winInfoStyle);
		   GUILayout.EndArea();
		}
	}
	// The POWER box is as wide in pixels as the current charge; for example, a charge of 140 draws
	// a box 140 px wide.
	GUI.Box(new Rect((Screen.width/2) + 320,Screen.height/2+210 ,powerBarWidth,50), "POWER", PowerBarStyle);
	if (Floored == true)
		GUI.Box(new Rect((Screen.width/2) - 200,Screen.height/2+210,BleedBarWidth,50), "You're Bleeding Out!", BleedBarStyle);
		
	// Continue closes the pause screen and locks the cursor again.
	if(isPaused == true)
	{
		GUILayout.BeginArea(new Rect((Screen.width) - 350, Screen.height / 2 + 250, 250, 100));     
		if (GUILayout.Button ("Continue Game", buttonStyle, GUILayout.Width(200), GUILayout.Height(30)))
		{
			MasterServerGUI.ServerControls = false;
			Screen.lockCursor = true;
			Screen.showCursor = false;
			PauseScreen.guiTexture.enabled = false;
			DidLockCursor(true);
			// Zeroing airTime here means the fall timer starts from 0 when play resumes.
			airTime = 0;
			isPaused = false;
		}
		GUILayout.EndArea();
	}
	
	if(inOptions == true)
	{
		// While the options view is open the cursor is unlocked on every GUI event, so nothing
		// else can keep it locked.
		DidLockCursor(false);
		GUILayout.BeginArea(new Rect((Screen.width) - 350, Screen.height / 2 + 250, 250, 100));     
		if (GUILayout.Button ("Continue Game", buttonStyle, GUILayout.Width(200), GUILayout.Height(30)))
		{
			MasterServerGUI.EnteredLobby = false;
			Screen.lockCursor = true;
			Screen.showCursor = false;
			DidLockCursor(true);
			airTime = 0;
			inOptions = false;
		}
		GUILayout.EndArea();
	}

}

/// <summary>
/// The per-frame driver. It first sends any mesh or layer change to the peers, then runs input,
/// camera, text, knife and upgrade handling in that order.
/// </summary>
public virtual  void Update()
{
	// The follow height is forced to 30 every frame; only the follow distance varies, in
	// LateUpdate and Shooting.
	SmoothFollow.height = 30;
	
	// Sending only on a change keeps each switch of MeshActivation to one buffered RPC instead of
	// one per frame.
	if (oldMeshActivation != MeshActivation)
	{
		networkView.RPC("SubmitDeath", RPCMode.AllBuffered, MeshActivation);
		oldMeshActivation = MeshActivation;
	}
	
	if(oldObjectLayer != newObjectLayer)
	{


		networkView.RPC("SubmitLayer", RPCMode.AllBuffered, newObjectLayer);
		// Sent to this object and all its children; this component's own ChangeLayer sets the root
		// layer, and DontRequireReceiver skips children without a handler.
		transform.BroadcastMessage("ChangeLayer", newObjectLayer, SendMessageOptions.DontRequireReceiver);
		oldObjectLayer = newObjectLayer;
	}
	
	scoreText.guiText.text = "Score: " + score;
	
	// A new Dead coroutine starts every frame while isDead is true. Each one waits 2 s and then
	// takes one deltaTime step off endTime, so the countdown falls by about one second per second,
	// starting 2 s after death.
	if(isDead == true)
	StartCoroutine("Dead");
	
	// Movement must come first: it sets animationState, runSpeed and doShoot, which the rest of
	// the frame and LateUpdate read.
	Movement();
	CameraMovement();
	InformationText();
	Stabbing();
	Upgrades();

}

/// <summary>
/// Counts time spent airborne in the fixed step, but only during live, unpaused play, so time in
/// menus does not count towards a fatal fall.
/// </summary>
public virtual void FixedUpdate()
{
	if (MainCharacter.isGrounded == false && isDead == false && MasterServerGUI.gameOver == false && isPaused == false && inOptions == false)
	{
		// Time.deltaTime inside FixedUpdate is the fixed step. With jumpResistance at 1.4, tooHigh
		// is set after 1.4 s in the air.
		airTime += 1 * Time.deltaTime;
		if (airTime >= jumpResistance)
		tooHigh = true;
	}
}

/// <summary>
/// Runs after movement: it aims the bow along the camera, adjusts the follow distance and head
/// offset to the ground and grass, and shuts the HUD down at game over.
/// </summary>
public virtual  void LateUpdate()
{
	Vector3 fwd = ThisCamera.transform.forward;

// If the head ray hits nothing, arrowShootPoint keeps its previous orientation.
if (Physics.Raycast(HeadLook.position, fwd, out SphereHit))
	{
		arrowShootPoint.LookAt(SphereHit.point + offset * Vector3.up);
	}

	// hitFloor.distance is the camera's height above the ground; the zoom branches below read it.
	Physics.Raycast(ThisCamera.transform.position, -Vector3.up, out hitFloor);
	Physics.Raycast(ThisCamera.transform.position, ThisCamera.transform.forward, out CameraRayHit);

	// Near the ground, when not aiming and not in grass, the camera closes in to distance 15.
	if (hitFloor.distance <= 3.2f && doShoot == false && powerIncrease == false && inGrass == false)
	{
		SmoothFollow.distance = Mathf.Lerp(SmoothFollow.distance, 15, Time.deltaTime * 10);
	}
	
// In grass the camera stays close, vertical look slows to 0.4 and the head shifts to x = 2.
if (inGrass == true && doShoot == false && powerIncrease == false && Input.GetButton("Stab") == false)
	{
		SmoothFollow.distance = Mathf.Lerp(SmoothFollow.distance, 15, Time.deltaTime * 10);
		
		sensitivityY = .4f;
		// Written after Movement has run, so the next frame's ground move uses 14 in grass.
		runSpeed = 14;
		Vector3 headPosition = HeadLook.localPosition;
		headPosition.x = 2;
		HeadLook.localPosition = headPosition;
		
	}
	else if (inGrass == false && doShoot == false && powerIncrease == false && Mathf.Round(hitFloor.distance) > 3)
	{
		SmoothFollow.distance = Mathf.Lerp(SmoothFollow.distance, 30, Time.deltaTime * 5);
		
		sensitivityY = 1;
		Vector3 headPosition = HeadLook.localPosition;
		headPosition.x = 5;
		HeadLook.localPosition = headPosition;
		
	}
	
	// At game over this runs every frame: it blanks the HUD text, marks the lobby as entered and
	// frees the cursor.
	if (MasterServerGUI.gameOver == true)
		{
			PauseText.guiText.text = string.Empty;
			scoreText.guiText.text = string.Empty;
			MasterServerGUI.EnteredLobby = true;
			StartCoroutine(TextBlank(string.Empty));
			StartCoroutine(UpgradedText(string.Empty));
			DidLockCursor(false);
		}
}

/// <summary>
/// Shows a message on the bleeding label for 4 seconds. Calls can overlap; each call clears the
/// label 4 s after it began, whatever message is showing by then.
/// </summary>
public virtual IEnumerator  TextBlank ( string text  )
{
	BleedingText.guiText.text = text;
		yield return new WaitForSeconds (4);
		BleedingText.guiText.text = string.Empty;
}

/// <summary>
/// Works like TextBlank but on the upgrade label.
/// </summary>
public virtual IEnumerator UpgradedText ( string text )
{
	UpgradeText.guiText.text = text;
	yield return new WaitForSeconds (4);
	UpgradeText.guiText.text = string.Empty;
}

/// <summary>
/// Picks the message for the bleeding label each frame. The heal prompt is rewritten on every frame
/// that healing is enabled.
/// </summary>
public virtual void InformationText()
{

if (EnableHealing == true)
		BleedingText.guiText.text = " You've Been Hit! Hold 'H' to Heal Yourself!";
	// Dead writes "Respawning In: N" to this label; this exact text only matches when the rounded
	// countdown is 10.
	if (BleedingText.guiText.text == "Respawning In: 10" && EnableHealing == false) 
		StartCoroutine(TextBlank(string.Empty));
	// Shown when the warrior's team is outnumbered inside the territory. saidIt limits it to once
	// per visit.
	if(redCount < blueCount && gameObject.tag == "RedWarrior" && insideArea == true && isDead == false && EnableHealing == false  && saidIt == false)
	{	
		StartCoroutine(TextBlank("Eliminate More Blues to Gain Control of the Area"));
		saidIt = true;
	}
	
	if(blueCount < redCount && gameObject.tag == "BlueWarrior" && insideArea == true && isDead == false && EnableHealing == false && saidIt == false)
	{	
		StartCoroutine(TextBlank("Eliminate More Reds to Gain Control of the Area"));
		saidIt = true;
	}

	// Announces a change in control once; the check skips the empty name that Start broadcasts.
	if (oldControl != controlledBy && controlledBy != string.Empty)
	{
		StartCoroutine(TextBlank(controlledBy + " has control over the land!"));
		oldControl = controlledBy;
	}
}

/// <summary>
/// Throws a knife when Stab is pressed near an enemy, as long as the warrior is standing and the
/// game is live.
/// </summary>
public virtual void Stabbing()
{

	if(StabArea == true && Input.GetButtonDown("Stab") && Floored == false && isDead == false && MasterServerGUI.gameOver == false && isPaused == false && inOptions == false)
	{
		
		audio.clip = knifing;
		audio.pitch = 1;
		audio.loop = false;
		audio.PlayOneShot(knifing);
		Rigidbody shootKnife = null;
		// Only the owning instance spawns the knife; Network.Instantiate creates it on every peer.
		if (networkView.isMine == true)	
		{
		shootKnife = (Rigidbody)Network.Instantiate(theKnife, arrowShootPoint.position, arrowShootPoint.rotation, 0);
		shootKnife.name = gameObject.tag;
		shootKnife.GetComponent<KnifeScript>().Sender(transform);

		var fwd = arrowShootPoint.forward;
		// With the default shotForce of 50 the knife gets a fixed force of 2500 along the aim,
		// whatever the bow charge.
		shootKnife.AddForce (fwd * 50 * shotForce);
		// LoseBlood treats an amount of 1000 as an instant kill.
		shootKnife.gameObject.SendMessage("ArrowPower", 1000 , SendMessageOptions.DontRequireReceiver);
		}
	}
	
	

}

/// <summary>
/// Grants one random upgrade each time scoreGrade passes 500 and then resets scoreGrade. Each
/// upgrade raises one value that movement, bleeding or bow code reads, and advances the matching
/// shared level.
/// </summary>
public virtual void Upgrades()
{
	// Local, so it starts at 0 on every frame. While upgradeTime is still true, a grant on a later
	// frame can come only from a reroll in the capped branches below.
	float randomRoll = 0;
	
	// Example: a scoreGrade of 520 rolls, resets to 0, plays the upgrade sound and opens one
	// grant.
	if (scoreGrade > 500)
	{
		// Integer Random.Range(0, 8) gives 0 to 7. A roll of 0 matches no branch, and each number
		// from 1 to 7 selects one stat.
		randomRoll = Random.Range(0,8);
		scoreGrade = 0;
		audio.clip = upgraded;
		audio.PlayOneShot(upgraded);
		upgradeTime = true;
	}
	
	// Example: a roll of 1 with runStatus at 2 raises runUpgrade from 25 to 27 and sets runStatus
	// to 3. At level 5 or above, the else branch rolls again, and the branches below test the new
	// roll.
	if (randomRoll == 1 && upgradeTime == true && MasterServerGUI.runStatus < 5)
	{
		runUpgrade += 2;
		MasterServerGUI.runStatus += 1;
		StartCoroutine(UpgradedText("Sprint Speed Upgraded!"));
		upgradeTime = false;
	}
	else if (MasterServerGUI.runStatus >= 5)
	randomRoll = Random.Range(0,8);
	
	if (randomRoll == 2 && upgradeTime == true && MasterServerGUI.strafeStatus < 5)
	{
		strafeUpgrade += 1;
		MasterServerGUI.strafeStatus += 1;
		StartCoroutine(UpgradedText("Attack Strafe Speed Upgraded!"));
		upgradeTime = false;
	}
	else if (MasterServerGUI.strafeStatus >= 5)
	randomRoll = Random.Range(0,8);
	
	if (randomRoll == 3 && upgradeTime == true && MasterServerGUI.barStatus < 5)
	{
		barSpeed += 10;
		MasterServerGUI.barStatus += 1;
		
		StartCoroutine(UpgradedText("Reload Speed Upgraded!"));
		upgradeTime = false;
	}
	else if (MasterServerGUI.barStatus >= 5)
	randomRoll = Random.Range(0,8);
	
	if (randomRoll == 4 && upgradeTime == true && MasterServerGUI.crawlStatus != 0)
	{
		crawlUpgradeSpeed += 1;
		MasterServerGUI.crawlStatus += 1;
		StartCoroutine(UpgradedText("Crawling Speed Upgraded!"));
		upgradeTime = false;
	}
	else if (MasterServerGUI.crawlStatus >= 5)
	randomRoll = Random.Range(0,8);
	
	if (randomRoll == 5 && upgradeTime == true && MasterServerGUI.healthStatus != 0)
	{
		healthUpgrade += 30;
		MasterServerGUI.healthStatus += 1;
		StartCoroutine(UpgradedText("Health Upgraded!"));
		upgradeTime = false;
	}
	else if (MasterServerGUI.healthStatus >= 5)
	randomRoll = Random.Range(0,8);
	
	if (randomRoll == 6 && upgradeTime == true && MasterServerGUI.maxWidthStatus != 0)
	{
		maxWidth += 15;
		MasterServerGUI.maxWidthStatus += 1;
		StartCoroutine(UpgradedText("Bow Power Upgraded!"));
		upgradeTime = false;
	}
	else if (MasterServerGUI.maxWidthStatus >= 5)
	randomRoll = Random.Range(0,8);
	
	if (randomRoll == 7 && upgradeTime == true && MasterServerGUI.jumpResStatus != 0)
	{
		jumpResistance += 0.1f;
		MasterServerGUI.jumpResStatus += 1;
		StartCoroutine(UpgradedText("Falling Resistance Upgraded!"));
		upgradeTime = false;
	}
	else if (MasterServerGUI.jumpResStatus >= 5)
	randomRoll = Random.Range(0,8);
	
}

/// <summary>
/// Sets the floating name tag and tints it in the team colour at 0.7 alpha.
/// </summary>
public virtual  void TheUsername( string username )
{
	Username = username;
	UsernameText.text = Username;
	
	if(gameObject.tag == "RedWarrior")
	{
		Color r = Color.red;
		r.a = 0.7f;
		UsernameText.renderer.material.color = r;
	}
	
	if(gameObject.tag == "BlueWarrior")
	{
		Color b = Color.blue;
		b.a = 0.7f;
		UsernameText.renderer.material.color = b;
	}
}

/// <summary>
/// RPC handler run as a coroutine: every peer waits 1 second and then applies the name through
/// TheUsername.
/// </summary>
[RPC]
public virtual  IEnumerator SubmitUser ( string name  )
{
	yield return new WaitForSeconds (1);
	TheUsername(name);
}

/// <summary>
/// Turns input into movement, sound and a stance. It builds the move vector when grounded, applies
/// gravity, moves the controller, then works out animationState from the buttons and sends the
/// matching stance to all peers.
/// </summary>
public virtual  void Movement()
{

// Adding gravity as it's not a built in feature //
if (MainCharacter.isGrounded) 
{
	// The axes are in local space; TransformDirection turns them with the body, which
	// CameraMovement rotates.
	moveDirection = new Vector3 (Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
	moveDirection = transform.TransformDirection(moveDirection);

	moveDirection *= runSpeed;

	if (Input.GetButton ("Jump") && doJump == true)
	{
		// The jump sets an upward speed, and gravity of 100 per second brings the warrior back down.
		moveDirection.y = jumpSpeed;
		doIdle = false;
		doCrouch = false;
		doRun = false;
		animationState = "Jumping";
	}
}

	// Gravity is subtracted every frame; while grounded the next frame rebuilds the vector, so the
	// fall only builds up over air time.
	moveDirection.y -= gravity * Time.deltaTime;
	
	// The controller moves only during live play while the ragdoll flag allows it; the vector is
	// in units per second, so it is scaled by deltaTime.
	if (RagdollStopped == true && isDead == false && isPaused == false && inOptions == false && MasterServerGUI.gameOver == false)
	MainCharacter.Move(moveDirection * Time.deltaTime);	
	
	// Idle animation //
	if (Input.GetButton("Horizontal") == false && Input.GetButton("Vertical") == false && Input.GetButton("Crouch") == false && Input.GetButton("Stab") == false && Input.GetButton("Jump") == false && Input.GetButton("Fire1") == false && Floored == false && powerIncrease == false && doIdle == true)
	animationState = "idle";
	
	// Running animation //	
	if (((Input.GetButton("Horizontal") == true &&  Floored == false && doRun == true && isDead == false && isPaused == false && inOptions == false && MasterServerGUI.gameOver == false) || (Input.GetButton("Vertical") == true && Floored == false && doRun == true && isDead == false && isPaused == false && inOptions == false && MasterServerGUI.gameOver == false)) && Input.GetButtonDown("Stab") == false)
	{
		// When both axes are held, the Vertical value sets the final audio pitch.
		doIdle = false;
		animationState = "Running";
		if (Input.GetButton("Horizontal") == true)
		audio.pitch = Input.GetAxis("Horizontal");
		
		if (Input.GetButton("Vertical") == true)
		audio.pitch = Input.GetAxis("Vertical");
	}
	else
	doIdle = true;
	
	// Audio loop for running //
	if ((Input.GetButtonDown("Horizontal") || Input.GetButtonDown("Vertical")) == true)
	{
		// Footstep audio starts when a move key goes down and stops when it comes up. Tall grass
		// picks the rustling clip, other ground picks walking, and the clip changes only if
		// nothing is playing.
		if ( inTallGrass == true && isDead == false && Floored == false && MasterServerGUI.gameOver == false && !audio.isPlaying)
			audio.clip = rustling;
		else if ( isDead == false && Floored == false && MasterServerGUI.gameOver == false && inTallGrass == false && !audio.isPlaying) 
			audio.clip = walking;
	if (isDead == false)
	{
		audio.loop = true;
		audio.Play();
	}
	}
	else if ((Input.GetButtonUp("Vertical") || Input.GetButtonUp("Horizontal")) == true)
	{
		if ( isDead == false && Floored == false && MasterServerGUI.gameOver == false && inTallGrass == true && audio.isPlaying)
			audio.clip = rustling;
		else if ( isDead == false && Floored == false && MasterServerGUI.gameOver == false && inTallGrass == false && audio.isPlaying) 
			audio.clip = walking;
		audio.loop = false;
		audio.Stop();
	}
	
	
	// Shooting animation //
	if (Input.GetButtonDown("Fire1") && Floored == false && Input.GetButtonDown("Stab") == false && isDead == false && isPaused == false && inOptions == false && MasterServerGUI.gameOver == false)
	{
		audio.clip = pullBowClip;
		audio.loop = false;
		audio.pitch = 1;
		audio.Play();
	}
	
	// While Fire1 is held the stance becomes Shooting, which makes the switch below call Shooting
	// to charge the bow. The pull sound stops once the charge reaches maxWidth.
	if (Input.GetButton("Fire1") && Floored == false && Input.GetButtonDown("Stab") == false && isDead == false && isPaused == false && inOptions == false && MasterServerGUI.gameOver == false)
	{
		doIdle = false;
		doRun = false;
		doCrouch = false;
		doShoot = true;

		animationState = "Shooting";
		cursorImage.guiTexture.enabled = true;
		if (thePower >= maxWidth)
		{
			audio.clip = pullBowClip;
			audio.Stop();
		}
	}
	else if (Input.GetButtonUp("Fire1") && Floored == false && isDead == false && isPaused == false && inOptions == false && MasterServerGUI.gameOver == false)
	{
		audio.clip = pullBowClip;
		audio.Stop();
		// On release the stored charge is fired and then cleared. Shooting also sees the release,
		// but by then thePower is 0, so that Shoot call fires nothing.
		StartCoroutine(Shoot(thePower));
		thePower = 0;
		powerBarWidth = 0;
		cursorImage.guiTexture.enabled = false;
	}
	
	// Crouching animation //
	if((Input.GetButton ("Crouch") == true && Floored == false && doCrouch == true && isDead == false && isPaused == false && inOptions == false && MasterServerGUI.gameOver == false))
	{
		doIdle = false;
		doRun = false;
		animationState = "Crouching";
	}
	else if((Input.GetButtonUp("Crouch") == true))
	{
		doRun = true;
		doIdle = true;
		animationState = "ReleaseCrouch";
	}
	
	// Stabbing animation //
	if((Input.GetButton ("Stab") && Floored == false && doStab == true) == true)
	{
		doIdle = false;
		doCrouch = false;
		doRun = false;
		// Stabbing slows movement to 1; the Shooting and LateUpdate paths may overwrite this value
		// later in the frame.
		runSpeed = 1;
		animationState = "Stabbing";
	}
	else if((Input.GetButtonUp("Stab") == true))
	{	
		doIdle = true;
		doCrouch = true;
		doRun = true;
		animationState = "ReleaseStab";
		}

	// Floored Idle animation //
	if(Floored == true)
	{
		doIdle = false;
		doRun = false;
		doCrouch = false;
		doJump = false;
		doStab = false;
		animationState = "Floored";
		// While Floored, Dying is started by name every frame; once the warrior is up again,
		// StopCoroutine by name is called each frame.
		StartCoroutine("Dying");
	}
	else if(Floored  == false)
	{

		doIdle = true;
		doRun = true;
		doCrouch = true;
		doJump = true;
		doStab = true;
		StopCoroutine("Dying");
	}
// Chooses which animation to play //
switch (animationState)
	{
		case "idle" :
		
		ShootMode = "idle";
		networkView.RPC("callAnimate",RPCMode.AllBuffered, ShootMode);
		break;
		
		case "Running" :
		
			// On a diagonal the Vertical checks come after the Horizontal ones, so the forward or
			// backward stance and speed win. Running backwards uses a fixed speed of 17 instead of
			// runUpgrade.
			if(Input.GetAxis("Horizontal") > 0)
			{
				ShootMode = "RunRight";
				networkView.RPC("callAnimate",RPCMode.All, ShootMode);
				runSpeed = runUpgrade;
			}
			if(Input.GetAxis("Horizontal") < 0)
			{
				ShootMode = "RunLeft";
				networkView.RPC("callAnimate",RPCMode.All, ShootMode);
				runSpeed = runUpgrade;
			}
			
			if(Input.GetAxis("Vertical") > 0)
			{
				ShootMode = "Running";
				networkView.RPC("callAnimate",RPCMode.All, ShootMode);
				runSpeed = runUpgrade;
			}
			if(Input.GetAxis("Vertical") < 0)
			{
				ShootMode = "RunBackward";
				networkView.RPC("callAnimate",RPCMode.All, ShootMode);
				runSpeed = 17;
			}
		break;
		
		case "Shooting":
		
			// Shooting charges the bow and sets runSpeed to strafeUpgrade. The stance then depends
			// on movement: standing still pulls back the arrow and sets speed to 0.
			Shooting();

			if (Input.GetButton("Horizontal") == false && Input.GetButton ("Vertical") == false && doShoot == true)
			{			
				ShootMode = "PullBackArrow";
				networkView.RPC("callAnimate",RPCMode.AllBuffered, ShootMode);
				runSpeed = 0;
			}
			else if(Input.GetAxis("Horizontal") > 0 && doShoot == true)
			{
				ShootMode = "StrafeRight";
				networkView.RPC("callAnimate",RPCMode.AllBuffered, ShootMode);
				runSpeed = strafeUpgrade;
			}
			
			if(Input.GetAxis("Horizontal") < 0 && doShoot == true)
			{
				ShootMode = "StrafeLeft";
				networkView.RPC("callAnimate",RPCMode.AllBuffered, ShootMode);
				runSpeed = strafeUpgrade;
			}
			
			if(Input.GetAxis("Vertical") > 0 && doShoot == true)
			{
				ShootMode = "StrafeForward";
				networkView.RPC("callAnimate",RPCMode.AllBuffered, ShootMode);
				runSpeed = strafeUpgrade;
	
			}
			if (Input.GetAxis("Vertical") < 0 && doShoot == true)
			{
				ShootMode = "StrafeBackward";
				networkView.RPC("callAnimate",RPCMode.AllBuffered, ShootMode);
				runSpeed = strafeUpgrade;
			}
		break;
		
		case "ReleaseShoot" :
			ShootMode = "ReleaseShoot";
			networkView.RPC("callAnimate",RPCMode.AllBuffered, ShootMode);
		break;
		
		case "Crouching":
				// An else-if chain, so Horizontal takes priority over Vertical. Crouch movement is
				// a fixed 2, and standing still in a crouch sets the speed to 0.
				if(Input.GetAxis("Horizontal") > 0)
			{			
				ShootMode = "CrouchRight";
				networkView.RPC("callAnimate",RPCMode.AllBuffered, ShootMode);
				runSpeed = 2;
			}
			else if(Input.GetAxis("Horizontal") < 0)
			{
				ShootMode = "CrouchLeft";
				networkView.RPC("callAnimate",RPCMode.AllBuffered, ShootMode);
				runSpeed = 2;
			}
			
			else if(Input.GetAxis("Vertical") > 0)
			{
				ShootMode = "CrouchForward";
				networkView.RPC("callAnimate",RPCMode.AllBuffered, ShootMode);
				runSpeed = 2;
			}
			else if(Input.GetAxis("Vertical") < 0)
			{
				ShootMode = "CrouchBackward";
				networkView.RPC("callAnimate",RPCMode.AllBuffered, ShootMode);
				runSpeed = 2;
			}
			
			else if(Input.GetButton("Horizontal") == false && Input.GetButton("Vertical") == false)
			{
				ShootMode = "Crouching";
				networkView.RPC("callAnimate",RPCMode.AllBuffered, ShootMode);
				runSpeed = 0;
			}
		break;
		
		case"ReleaseCrouch":
			ShootMode = "ReleaseCrouch";
			networkView.RPC("callAnimate",RPCMode.AllBuffered, ShootMode);
		break;
		
		case "Jumping" :
			{
				ShootMode = "Jumping";
				networkView.RPC("callAnimate",RPCMode.All, ShootMode);	
				break;
			}
		case "Landed" :
		
			ShootMode = "Landed";
			networkView.RPC("callAnimate",RPCMode.AllBuffered, ShootMode);
		break;
		
		case "Stabbing":
			ShootMode = "Stabbing";
			networkView.RPC("callAnimate",RPCMode.AllBuffered, ShootMode);
		break;
		
		case "ReleaseStab":
			ShootMode = "ReleaseStab";
			networkView.RPC("callAnimate",RPCMode.AllBuffered, ShootMode);
		break;
		
		case "Floored":
		
			// Only forward input crawls, at crawlUpgradeSpeed. Any other direction sets the
			// Floored stance and speed 0; with no input neither branch runs and runSpeed keeps its
			// previous value.
			if(Input.GetAxis ("Vertical") > 0)
			{			
				ShootMode = "FrontCrawl";
				networkView.RPC("callAnimate",RPCMode.AllBuffered, ShootMode);
				runSpeed = crawlUpgradeSpeed;
			}
			else if(Input.GetAxis ("Vertical") < 0 || Input.GetAxis ("Horizontal") < 0 || Input.GetAxis ("Horizontal") > 0)
			{			
				ShootMode = "Floored";
				networkView.RPC("callAnimate",RPCMode.AllBuffered, ShootMode);
				runSpeed = 0;
			}
		break;
		
		case "ReleaseFloored":
			ShootMode = "ReleaseFloored";
			networkView.RPC("callAnimate",RPCMode.AllBuffered, ShootMode);
		break;
		
	}
}
	
/// <summary>
/// Handles mouse look and the pause and options keys, and turns the name tag to face the camera.
/// Only the sign of the mouse axes is used, so any movement turns by the full sensitivity each
/// frame.
/// </summary>
public virtual  void CameraMovement()
{

//  Set up variables //
float minimum = 1;
// minimum and maximum are the +1 and −1 pitch directions about the head's x axis, scaled by
// sensitivityY.
float maximum = -1;
Mathf.Clamp(HeadLook.rotation.x, 0.3f, -0.3f);

	// First person camera // 
	if(Input.GetAxis("Mouse X") < 0 && RagdollStopped == true && isDead == false && isPaused == false && inOptions == false && MasterServerGUI.gameOver == false)
	MainCharacterControl.Rotate(new Vector3(0,-1,0) * sensitivityX);
	
	// Yaw turns the whole character root. Example: with sensitivityX at 4, any rightward mouse
	// movement turns 4 degrees per frame.
	if(Input.GetAxis("Mouse X") > 0 && RagdollStopped == true && isDead == false && isPaused == false && inOptions == false && MasterServerGUI.gameOver == false)
	MainCharacterControl.Rotate(new Vector3(0,1,0) * sensitivityX);
	
	if(Input.GetAxis("Mouse Y") < 0 && RagdollStopped == true && isDead == false && isPaused == false && inOptions == false && MasterServerGUI.gameOver == false)
	HeadLook.Rotate(new Vector3(minimum,0,0) * sensitivityY);

	if(Input.GetAxis("Mouse Y") > 0 && RagdollStopped == true && isDead == false && isPaused == false && inOptions == false && MasterServerGUI.gameOver == false)
	HeadLook.Rotate(new Vector3(maximum,0,0) * sensitivityY);
	
	// Press Escape Key to bring up the pause screen and stop the game //
	if(Input.GetKeyDown("escape") && isPaused == false && MasterServerGUI.gameOver == false && inOptions == false && releasePause == false )
	{
		// Escape unlocks the cursor and shows the pause screen; while paused, the movement, look
		// and fall-timer checks all skip.
		MasterServerGUI.ServerControls = true;
		 Screen.lockCursor = false;
		 Screen.showCursor = true;
		 PauseText.guiText.text = "Press Disconnect to Quit. \nOr Click 'Continue' To Resume.";
		 PauseScreen.guiTexture.enabled = true;
		 StartCoroutine(TextBlank(string.Empty));
		 isPaused = true;
		 // releasePause blocks Escape and Tab from opening a menu again until the key that opened
		 // one is released.
		 releasePause = true;
	}
	else if (Input.GetKeyUp("escape"))
	releasePause = false;
	
	// Press Tab Key to swich to Options menu //
	if(Input.GetKeyDown("tab") && isPaused == false && MasterServerGUI.gameOver == false && inOptions == false && releasePause == false)
	{
		// Tab opens the options view; OnGUI draws its Continue button and keeps the cursor free.
		inOptions = true;
		MasterServerGUI.EnteredLobby = true;
		StartCoroutine(TextBlank(string.Empty));
		Screen.lockCursor = false;
		Screen.showCursor = true;
		releasePause = true;

	}
	else if (Input.GetKeyUp("tab"))
	releasePause = false;

	
	// Copying the camera rotation keeps the name tag facing the viewer.
	UsernameText.transform.rotation = ThisCamera.transform.rotation;



}

/// <summary>
/// true locks and hides the cursor; false frees and shows it.
/// </summary>
public virtual  void DidLockCursor( bool doLock  )
{
	if (doLock == true)
	{
	Debug.Log("Locking cursor");
	Screen.lockCursor = true;
	Screen.showCursor = false; 
	}
	
	if (doLock == false)
	{
		Screen.lockCursor = false;
	Screen.showCursor = true; 
	}
}


/// <summary>
/// Called from Movement's Shooting stance. While Fire1 is held it slows movement and look, pulls
/// the camera in and builds the charge; on release it fires and resets.
/// </summary>
public virtual  void Shooting() // Manage power and firing systems //
{

// What happens when you press the firebutton // 
	if (Input.GetButton("Fire1") == true)
	{
		// This is set in the same block that starts charging, so the charge begins on the first
		// held frame.
		powerIncrease = true;
		runSpeed = strafeUpgrade;
		sensitivityX = 1;
		sensitivityY = .4f;
		
		SmoothFollow.distance = Mathf.Lerp(SmoothFollow.distance, 15, Time.deltaTime * 20);

	}
	
// What happens when you release the firebutton //
	else if(Input.GetButtonUp("Fire1") == true)
	{
		// Release is also handled in Movement. The power is zeroed right after the
		// first call, so a second call here sees power 0 and fires nothing.
		StartCoroutine(Shoot(thePower));
		cursorImage.guiTexture.enabled = false;
		doShoot = false;
		thePower = 0;
		powerBarWidth = 0;
	}
	
// What happens while the firebutton is held down //
	if(powerIncrease == true && Input.GetButton("Fire1") == true)
	{

		// Example: barSpeed 90 and maxWidth 140 reach full charge after 140 / 90 ≈ 1.56 s held;
		// the bar width follows as an integer.
		thePower += Time.deltaTime * barSpeed;
		thePower = Mathf.Clamp(thePower, 0, maxWidth);
		powerBarWidth = (int)thePower;

	}

}

// Fire the power that has been calculated //
public virtual  IEnumerator Shoot ( float ArrowPower  )
{
		// Charges of 30 or less fire nothing; at a barSpeed of 90 that is any hold shorter than
		// about 0.33 s. The wait and reset below run in either case.
		if (ArrowPower > 30)
		{
		audio.clip = shootClip;
		audio.loop = false;
		audio.PlayOneShot(shootClip);
		// The pitch grows with the charge; a full charge of 140 gives pitch 7.
		audio.pitch = ArrowPower / 20;
		Rigidbody shootArrow = null;
		// Only the owner spawns the arrow, through Network.Instantiate, and sends its power to all
		// peers, buffered, on the arrow's own network view.
		if (networkView.isMine == true)
		{
		shootArrow = (Rigidbody)Network.Instantiate(theArrow, arrowShootPoint.position, arrowShootPoint.rotation, 0);
		shootArrow.name = gameObject.tag;
		shootArrow.GetComponent<ArrowScript>().Sender(transform);
		var fwd = arrowShootPoint.forward;

		// The force grows with the charge; 140 × 50 gives 7000 along arrowShootPoint.forward.
		shootArrow.AddForce (fwd * ArrowPower * shotForce);
		shootArrow.networkView.RPC("ArrowPower",RPCMode.AllBuffered, ArrowPower);
		}
		
		ShootMode = "Shooting";
		networkView.RPC("callAnimate",RPCMode.AllBuffered, ShootMode);
		}
		
		
		// After 1.5 s the aiming state is cleared, unless Fire1 is held again by then.
		yield return new WaitForSeconds(1.5f);
		
		if (Input.GetButton("Fire1") == false)
		{
			powerIncrease = false;
			// Shooting lowers the sensitivities while Fire1 is held. They are restored from the menu
			// values here.
			sensitivityX = MasterServerGUI.sensitivityXVal;
			sensitivityY = MasterServerGUI.sensitivityYVal;
			
			doIdle = true;
			doRun = true;
			doCrouch = true;
			doShoot = false;
		}
		
		yield return new WaitForSeconds(1);
}
		
// This section deactivates mesh when the player dies so that their model doesnt appear in front of ragdoll //
[RPC]
public virtual  void SubmitDeath( bool disable , NetworkMessageInfo info  ){
	// RPC handler that applies a show or hide on every peer. Update sends it whenever
	// MeshActivation changes.
	DeactivateMesh(disable);
}

/// <summary>
/// RPC handler that applies a layer change on every peer; Update sends it whenever newObjectLayer
/// changes.
/// </summary>
[RPC]
public virtual  void SubmitLayer( int layer , NetworkMessageInfo info  ){
	       ChangeLayer(layer);
}

/// <summary>
/// Sets only this object's layer; Update reaches the children with BroadcastMessage.
/// </summary>
public virtual  void ChangeLayer( int changeLayer  )
{
	       gameObject.layer = changeLayer;
}

/// <summary>
/// Passing true turns on the five visible meshes and the ten limb colliders; passing false turns
/// them off, so hits and visuals both stop on a dead body.
/// </summary>
public virtual  void DeactivateMesh( bool disableMesh  ){
	
	// Player Character's mesh //
	warriorMesh.renderer.enabled = disableMesh;
	quiverMesh.renderer.enabled = disableMesh;
	bowMesh.renderer.enabled = disableMesh;
	arrowMesh.renderer.enabled = disableMesh;
	knifeMesh.renderer.enabled = disableMesh;
	
	neck.collider.enabled = disableMesh;
	body.collider.enabled = disableMesh;
	LUArm.collider.enabled = disableMesh;
	LLArm.collider.enabled = disableMesh;
	RUArm.collider.enabled = disableMesh;
	RLArm.collider.enabled = disableMesh;
	LThigh.collider.enabled = disableMesh;
	LLeg.collider.enabled = disableMesh;
	RThigh.collider.enabled = disableMesh;
	RLeg.collider.enabled = disableMesh;
	
}

/// <summary>
/// Spawns the dead ragdoll on every peer at the warrior's position, names it after the player, and
/// copies the current pose onto it bone by bone.
/// </summary>
public virtual  void SpawnRagdoll()
{
	Transform Rag;
	Rag = (Transform)Network.Instantiate(DeadWarriorRagdoll, transform.position, transform.rotation, 0);
	Rag.name = "Ragdoll" + Username;
	
	// Copy position to ragdoll //
		CopyTransformsRecurse(MainCharacterControl, Rag);
}

/// <summary>
/// Puts the warrior into the dead state and moves it to layer 12, which Update sends to all peers.
/// After a 2 s wait it takes one step of the countdown. Update starts one of these every frame
/// while dead, so the steps add up over time.
/// </summary>
public virtual  IEnumerator Dead()
{

		MeshActivation = false;
		EnableHealing = false;
		RagdollStopped = false;
		sensitivityX = 0;
		sensitivityY = 0;
		
		newObjectLayer = 12;
		gameObject.BroadcastMessage("DestroyArrow", SendMessageOptions.DontRequireReceiver);
		// Giving the player a few seconds to react to their death, then subtracting variable 'endTime' // 
		yield return new WaitForSeconds (2);
					// Each coroutine removes one frame's deltaTime. Example: at 60 fps, sixty
					// coroutines remove about 1 second, so endTime goes from 10 to below 0 about
					// 12 s after death.
					endTime -= 1 * Time.deltaTime;
			if (endTime < 0)
			{
				endTime = 0;
					// Integer Random.Range(1, 4) gives 1, 2 or 3, one for each spawn point.
					var randomSpawn = Random.Range(1,4);
				if (randomSpawn == 1)
					MainCharacter.transform.position = SpawnPoint.transform.position;
				if (randomSpawn == 2)
					MainCharacter.transform.position = SpawnPoint2.transform.position;
				if (randomSpawn == 3)
					MainCharacter.transform.position = SpawnPoint3.transform.position;
					
					Respawn();
			}
				Floored = false;
				
		BleedingText.guiText.text = "Respawning In: " + Mathf.Round(endTime);
		}

/// <summary>
/// Runs while Floored. It starts the heartbeat once, shows the blood overlay and decides whether
/// Heal stops the bleeding. A full bar with Heal held stands the warrior up; a bar at 0 kills. Once
/// dead, each call pins the bar at 1, so it is above zero when Respawn later clears isDead.
/// </summary>
public virtual  void Dying()
{
			if (soundPlayed == false)
			{
			audio.clip = heartBeat;
			// 300 / 200 gives pitch 1.5, and the pitch falls with the bar.
			audio.pitch = BleedBarWidth / 200f;
			audio.loop = true;
			audio.Play();
			soundPlayed = true;
			}
			// Send Blood/Lying Down graphic screen effect //
			BloodScreen.guiTexture.enabled = true;
			
			// Check for if the healing key is pressed //
			if(Input.GetButton("Heal") && Floored == true && BleedBarWidth <= healthUpgrade && EnableHealing == true)
			StopBleed = true;
			else
			StopBleed = false;
			
			// Standing up requires the bar to have healed back to healthUpgrade; the stance flags
			// are reset and the idle animation is sent to all peers.
			if(Input.GetButton("Heal") && BleedBarWidth >= healthUpgrade)
			{
				EnableHealing = false;
				Floored = false;
				StartCoroutine(TextBlank(string.Empty));
				doJump = false;
				doRun = false;
				doShoot = false;
				doStab = false;
				doIdle = true;
				animationState = "idle";
				networkView.RPC("callAnimate",RPCMode.AllBuffered, animationState);
				doJump = true;
				doRun = true;
				
				
				doStab = true;
				doIdle = true;
			}

			// Death Conditions //
			
			if (BleedBarWidth <= 0 && isDead == false)
			{
				isDead = true;
				
				// Territory Colliders scale to 0 //
				territoryCol.localScale = Vector3.zero;
				
				// The ragdoll and death sound happen only once per death, and only if no child
				// named Ragdoll exists.
				if (die == false && !transform.FindChild("Ragdoll"))
				{
				audio.clip = death;
				audio.pitch = 1;
				audio.loop = false;
				audio.PlayOneShot(death);
				if (networkView.isMine == true)				
				SpawnRagdoll();
				BloodScreen.guiTexture.enabled = true;
				die = true;
				}
				
				MeshActivation = false;
				EnableHealing = false;
				RagdollStopped = false;
				sensitivityX = 0;
				sensitivityY = 0;
			}
			else if (isDead == true)
			BleedBarWidth = 1;
				
}
 	
public virtual  void BleedOut()
{
	// Runs every 0.1 s once Main has scheduled it, and only while alive. StopBleed, set by Dying,
	// chooses between draining and healing.
	if(isDead == false)
	{
		if(BleedBarWidth >= 0 && Floored == true && !StopBleed)
		{
		// This runs from InvokeRepeating every 0.1 s, so it scales by that interval: 300 − 10 = 290.
		BleedBarWidth = (int)(BleedBarWidth - 0.1f * BleedBarSpeed);
		BleedBarWidth = Mathf.Clamp(BleedBarWidth, 0, healthUpgrade);
		}
		else if (StopBleed)
		{
		// Healing gains 150 per second against 100 lost when bleeding. It is clamped
		// so it never goes past healthUpgrade.
		BleedBarWidth = (int)(BleedBarWidth + 0.1f * HealSpeed);
		BleedBarWidth = Mathf.Clamp(BleedBarWidth, 0, healthUpgrade);
		}
	}
}

/// <summary>
/// Applies an incoming hit. A hit on a floored warrior takes more off the bar. A standing warrior
/// is either killed outright or floored with a bar reduced by the hit. arrowHits counts hits and is
/// reset only by Respawn.
/// </summary>
[RPC]
public virtual  void LoseBlood( float amount  )
{
	if ( Floored == true )
	{	
		arrowHits += 1;
		ShotOnFloor = true;
		if (ShotOnFloor == true)
		{
		// If arrows are shot by another player while Floored this will subtract more life to balance out bleeding time //
		BleedBarWidth = Mathf.Clamp(BleedBarWidth, 0, healthUpgrade);
		// Example: an amount of 30 on a second hit removes 30 / 3 × 2 = 20; the division is
		// floating point and the result is truncated.
		BleedBarWidth = (int)(BleedBarWidth - (amount / 3 * arrowHits));
		ShotOnFloor = false;
		}
	}
	
	// The amounts 20 and 1000 kill at once; any other amount floors the warrior.
	if (Floored == false && isDead == false)
	{
		DebugInfo = "amount = " + amount;
		// If player is hit once by a 'big' arrow, or an instant Poison Arrow they will die //
		if (amount == 20 || amount == 1000)
		{
			DebugInfo = "amountINSIDE = " + amount;
			audio.clip = death;
			audio.pitch = 1;
			audio.loop = false;
			audio.PlayOneShot(death);
			isDead = true;
			if (networkView.isMine == true)
			SpawnRagdoll();
		}
		else
		{
		// Example: healthUpgrade 300 and an amount of 50 on the first hit give 300 − 50 / 10 × 1 =
		// 295.
		Floored = true;
		arrowHits += 1;
		// Take damage from arrow and make them floored //
		BleedBarWidth = (int)(healthUpgrade - (amount / 10 * arrowHits));
		// Delay the heal ability a few seconds //
		EnableHealing = false;
		BleedBarWidth = Mathf.Clamp(BleedBarWidth, 0, healthUpgrade);
		StartCoroutine(WaitToHeal());

		}
	}
	
}

/// <summary>
/// Healing becomes possible after a delay in seconds equal to arrowHits. isDead is checked only
/// before the wait, not after it.
/// </summary>
public virtual  IEnumerator WaitToHeal()
{
	if (isDead == false)
	{
	yield return new WaitForSeconds(arrowHits);
	EnableHealing = true;
	}
}

/// <summary>
/// Appends the arrow's transform to the arrows list.
/// </summary>
public virtual  void ArrowArray( Transform arrow  )
{
	arrows.Push( arrow );
}

/// <summary>
/// RPC handler that turns a stance string into an animation state. StrafeForward maps to Strafing,
/// and unknown strings play nothing. Afterwards old_AnimID records the local ShootMode, not the
/// received string.
/// </summary>
[RPC]
public virtual  void callAnimate( string Stance , NetworkMessageInfo info  ){
	
	if(Stance == "idle" )
		PerformAction(AnimEnumVal.idle);
		
	else if(Stance == "Running")
		PerformAction(AnimEnumVal.Running);
		
	else if(Stance == "RunRight")
		PerformAction(AnimEnumVal.RunningRight);
		
	else if(Stance == "RunLeft")
		PerformAction(AnimEnumVal.RunningLeft);
		
	else if(Stance == "RunBackward")
		PerformAction(AnimEnumVal.RunningBackward);
		
	else if(Stance == "Jumping")
		PerformAction(AnimEnumVal.Jumping);
		
	else if(Stance == "Shooting")
		PerformAction(AnimEnumVal.Shooting);
		
	else if(Stance == "ReleaseShoot")
		PerformAction(AnimEnumVal.ReleaseShoot);
		
	else if(Stance == "PullBackArrow")
		PerformAction(AnimEnumVal.PullBackArrow);
		
	else if(Stance == "StrafeForward")
		PerformAction(AnimEnumVal.Strafing);
		
	else if(Stance == "StrafeLeft")
		PerformAction(AnimEnumVal.StrafeLeft);

	else if(Stance == "StrafeRight")
		PerformAction(AnimEnumVal.StrafeRight);
		
	else if(Stance == "StrafeBackward")
		PerformAction(AnimEnumVal.StrafeBackward);
		
	else if(Stance == "Floored")
		PerformAction(AnimEnumVal.Floored);
		
	else if(Stance == "FrontCrawl")
		PerformAction(AnimEnumVal.FrontCrawl);
		
	else if(Stance == "ReleaseFloored")
		PerformAction(AnimEnumVal.ReleaseFloored);
		
	else if(Stance == "Stabbing")
		PerformAction(AnimEnumVal.Stabbing);
		
	else if(Stance == "ReleaseStab")
		PerformAction(AnimEnumVal.ReleaseStab);
		
	else if(Stance == "Crouching")
		PerformAction(AnimEnumVal.Crouching);
		
	else if(Stance == "ReleaseCrouch")
		PerformAction(AnimEnumVal.ReleaseCrouch);
		
	else if(Stance == "CrouchForward")
		PerformAction(AnimEnumVal.CrouchForward);
		
	else if(Stance == "CrouchLeft")
		PerformAction(AnimEnumVal.CrouchLeft);
		
	else if(Stance == "CrouchRight")
		PerformAction(AnimEnumVal.CrouchRight);
		
	else if(Stance == "CrouchBackward")
		PerformAction(AnimEnumVal.CrouchBackward);
		
	else if(Stance == "Reloading")
		PerformAction(AnimEnumVal.Reloading);
		
		old_AnimID = ShootMode;
}
 
/// <summary>
/// A landing after too long in the air kills the warrior unless it lands on an object tagged
/// Castle. Touching a live RhineBoar also kills: the boar receives Strike and then Patrol.
/// </summary>
public virtual  void OnControllerColliderHit( ControllerColliderHit hit  ){

	if (tooHigh == true && hit.gameObject.tag != "Castle")
	{
		DebugInfo = "Tooooooo HIGGGGGGHHHHHH";
		audio.clip = breakBone;
		audio.loop = false;
		audio.pitch = 1;
		audio.PlayOneShot(breakBone);
		
		isDead = true;
		if (networkView.isMine == true)				
		SpawnRagdoll();
		
		tooHigh = false;
		airTime = 0;
		BloodScreen.guiTexture.enabled = true;
	}
	
	// Every controller collision zeroes the fall timer, so only continuous air time counts.
	airTime = 0;
	
	if (hit.gameObject.name == "RhineBoar" && !hit.gameObject.GetComponent<RhineBoar>().dead)
	{
		hit.gameObject.SendMessage ("Strike", SendMessageOptions.DontRequireReceiver);
		
		isDead = true;
		if (networkView.isMine == true)				
		SpawnRagdoll();
		
		hit.gameObject.SendMessage ("Patrol", SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>
/// Copies world position and rotation from src to dst, then recurses into each dst child that has a
/// child of the same name directly under src. Children with no match keep their own pose.
/// </summary>
public virtual  void CopyTransformsRecurse( Transform src , Transform dst  ){
	dst.position = src.position;
	dst.rotation = src.rotation;
	foreach(Transform child in dst){
		Transform curSrc = src.Find(child.name);
		if(curSrc){
			CopyTransformsRecurse(curSrc, child);
		}
	}
}

/// <summary>
/// Adds hit points plus half the rounded arrow power, shows "Hit! N" in yellow on the name tag for
/// 2 s and then restores the name and team colour. Nothing is awarded once this warrior's own
/// arrowHits is above 3.
/// </summary>
public virtual  IEnumerator AddScore ( int scored, float power  )
{
	if (arrowHits <= 3)
	{
		// Example: scored 10 and power 137.6 round to 138; the integer division gives 69, so both
		// totals gain 79.
		var powerF = Mathf.RoundToInt(power);
		// This running score is sent to the server values just below.
		score += scored + (powerF / 2);
		scoreGrade += scored + (powerF / 2);
		UsernameText.text = "Hit! " + scoreGrade;
		UsernameText.renderer.material.color = Color.yellow;
		GameObject.Find("ConnectionGUI").GetComponent<MasterServerGUI>().StartCoroutine(GameObject.Find("ConnectionGUI").GetComponent<MasterServerGUI>().UpdateServerValues(MasterServerGUI.USERNAME,MasterServerGUI.SPEED,MasterServerGUI.STAB_POWER, MasterServerGUI.BLEED_OUT, MasterServerGUI.HEALING, MasterServerGUI.BOW_POWER, score, MasterServerGUI.hostedLevelID));
		
		yield return new WaitForSeconds(2);
		UsernameText.text = Username;
		
		if(gameObject.tag == "RedWarrior")
		{
			Color r = Color.red;
			r.a = 0.7f;
			UsernameText.renderer.material.color = r;
		}
		
		if(gameObject.tag == "BlueWarrior")
		{
			Color b = Color.blue;
			b.a = 0.7f;
			UsernameText.renderer.material.color = b;
		}
	}

}

/// <summary>
/// Only the owning instance counts its own territory entry, through a buffered PlayerCount RPC;
/// every instance tracks enemy contact and grass zones locally.
/// </summary>
public virtual  void OnTriggerEnter( Collider col  ){
// Count team members entering the territory //

	if (gameObject.tag == "BlueWarrior" && col.gameObject.tag == "Territory" && networkView.isMine == true)
	{
		networkView.RPC("PlayerCount", RPCMode.AllBuffered, 1, "Blue");
		insideArea = true;
	}
	
	if (gameObject.tag == "RedWarrior" && col.gameObject.tag == "Territory" && networkView.isMine == true)
	{
		networkView.RPC("PlayerCount", RPCMode.AllBuffered, 1, "Red");
		insideArea = true;
	}
	
	// Team layers 15 and 16 facing each other open the knife throw.
	if (gameObject.layer == 15 && col.gameObject.layer == 16)
	StabArea = true;
	if (gameObject.layer == 16 && col.gameObject.layer == 15)
	StabArea = true;
	
	if(col.transform.tag == "ZoomZone")
	inGrass = true;
	
	if(col.transform.name == "ZoomZoneGrass")
	inTallGrass = true;

}

/// <summary>
/// Mirrors OnTriggerEnter: clears the grass and knife flags and takes the owner out of the team
/// count. It also hides and whitens the indicator, re-arms the hint and stops iTween tweens.
/// </summary>
public virtual  void OnTriggerExit( Collider exit  )
{
	if(exit.transform.tag == "ZoomZone")
	inGrass = false;
	
	if(exit.transform.name == "ZoomZoneGrass")
	inTallGrass = false;
		
	if (gameObject.layer == 15 && exit.gameObject.layer == 16)
	StabArea = false;
	if (gameObject.layer == 16 && exit.gameObject.layer == 15)
	StabArea = false;

	if (gameObject.tag == "BlueWarrior" && exit.gameObject.tag == "Territory" && networkView.isMine == true)
	{
		networkView.RPC("PlayerCount", RPCMode.AllBuffered, 1, "BlueMinus");
		insideArea = false;
		
		// Territory Colliders scale to 0 //
		territoryCol.localScale = Vector3.zero;

		territoryCol.renderer.material.color = Color.white;
		saidIt = false;
		// With no arguments, iTween.Stop stops every running iTween tween, not only this warrior's
		// indicator.
		iTween.Stop();
	}
	
	
	if (gameObject.tag == "RedWarrior" && exit.gameObject.tag == "Territory" && networkView.isMine == true)
	{
		networkView.RPC("PlayerCount", RPCMode.AllBuffered, 1, "RedMinus");		
		insideArea = false;

		// Territory Colliders scale to 0 //
		territoryCol.localScale = Vector3.zero;
		territoryCol.renderer.material.color = Color.white;
		saidIt = false;
		iTween.Stop();
	
	}

}

/// <summary>
/// RPC handler that changes the shared team counts. A count changes only when it is already between
/// 0 and 9, and the result is clamped back into that range. Example: blueCount at 9 plus 1 becomes
/// 10 and is clamped to 9.
/// </summary>
[RPC]
public virtual  void PlayerCount ( int countUpdate, string colour, NetworkMessageInfo info)
{
	
	if (colour == "Blue" && blueCount >= 0 && blueCount <= 9)
	blueCount += countUpdate;
	
	if (colour == "Red" && redCount >= 0 && redCount <= 9)
	redCount += countUpdate;
	
	if (colour == "BlueMinus" && blueCount >= 0 && blueCount <= 9)
	blueCount -= countUpdate;
	
	if (colour == "RedMinus" && redCount >= 0 && redCount <= 9)
	redCount -= countUpdate;
	
	// "Clear" sets both counts to the value passed in; Start passes 0.
	if (colour == "Clear"){
		redCount = countUpdate;
	blueCount = countUpdate;}
	
	blueCount = Mathf.Clamp(blueCount, 0, 9);
	redCount = Mathf.Clamp(redCount, 0, 9);
}

/// <summary>
/// RPC handler that passes the controlling team name to LeadingTeam on every peer.
/// </summary>
[RPC]
public virtual  void Winning ( string team, NetworkMessageInfo info )
{
LeadingTeam(team);
}

/// <summary>
/// Records the controlling team for every warrior and, for "Blue Team" or "Red Team", gives all six
/// flags that team's material with alpha forced to 1. Any other name, including the empty one, only
/// updates the text.
/// </summary>
public virtual void LeadingTeam ( string teamColour  )
{
	controlledBy = teamColour;
	theWinner = controlledBy;
	Color flagColour;
	
	if (teamColour == "Blue Team" && theFlag1 != null && theFlag2 != null && theFlag3 != null && theFlag4 != null && theFlag5 != null)
	{
		theFlag1.renderer.material = blueFlagTexture;
		// Reading renderer.material gives this renderer its own material instance, so the alpha
		// change affects only this flag.
		flagColour = theFlag1.renderer.material.color;
		flagColour.a = 1;
		theFlag1.renderer.material.color = flagColour;
		theFlag2.renderer.material = blueFlagTexture;
		flagColour = theFlag2.renderer.material.color;
		flagColour.a = 1;
		theFlag2.renderer.material.color = flagColour;
		theFlag3.renderer.material = blueFlagTexture;
		flagColour = theFlag3.renderer.material.color;
		flagColour.a = 1;
		theFlag3.renderer.material.color = flagColour;
		theFlag4.renderer.material = blueFlagTexture;
		flagColour = theFlag4.renderer.material.color;
		flagColour.a = 1;
		theFlag4.renderer.material.color = flagColour;
		theFlag5.renderer.material = blueFlagTexture;
		flagColour = theFlag5.renderer.material.color;
		flagColour.a = 1;
		theFlag5.renderer.material.color = flagColour;
		theFlag6.renderer.material = blueFlagTexture;
		flagColour = theFlag6.renderer.material.color;
		flagColour.a = 1;
		theFlag6.renderer.material.color = flagColour;
	}
	
	if (teamColour == "Red Team" && theFlag1 != null && theFlag2 != null && theFlag3 != null && theFlag4 != null && theFlag5 != null)
	{
		theFlag1.renderer.material = redFlagTexture;
		flagColour = theFlag1.renderer.material.color;
		flagColour.a = 1;
		theFlag1.renderer.material.color = flagColour;
		theFlag2.renderer.material = redFlagTexture;
		flagColour = theFlag2.renderer.material.color;
		flagColour.a = 1;
		theFlag2.renderer.material.color = flagColour;
		theFlag3.renderer.material = redFlagTexture;
		flagColour = theFlag3.renderer.material.color;
		flagColour.a = 1;
		theFlag3.renderer.material.color = flagColour;
		theFlag4.renderer.material = redFlagTexture;
		flagColour = theFlag4.renderer.material.color;
		flagColour.a = 1;
		theFlag4.renderer.material.color = flagColour;
		theFlag5.renderer.material = redFlagTexture;
		flagColour = theFlag5.renderer.material.color;
		flagColour.a = 1;
		theFlag5.renderer.material.color = flagColour;
		theFlag6.renderer.material = redFlagTexture;
		flagColour = theFlag6.renderer.material.color;
		flagColour.a = 1;
		theFlag6.renderer.material.color = flagColour;
	}

	
}

/// <summary>
/// Runs every 0.1 s once Main has scheduled it. While this warrior's team outnumbers the other
/// inside the territory and does not yet control it, the indicator is grown and tinted; when the
/// team is level or behind, the tweens stop and the indicator shrinks to nothing.
/// </summary>
public virtual  void GainControl()
{
	// If the warriors blue, and more blues are in the area than reds, the blues start taking control //
	 if(gameObject.transform.tag == "BlueWarrior" && controlledBy != "Blue Team" && blueCount > redCount && insideArea == true)
	 {
		// Territory Colliders scale is set to expand over a few seconds //
		territoryCol.localScale = new Vector3(0, 2, 2);

		// Each qualifying call first sets x back to 0 and then starts another 10-second ScaleAdd
		// of +2 on x. The global default time is set to 10 first so that the ScaleAdd uses it.
		iTween.Defaults.time = 10;
		iTween.ScaleAdd(territoryCol.gameObject, iTween.Hash("x", 2, "easeType", "easeInQuad"));
		iTween.ColorTo(territoryCol.gameObject, theColour, 10);
 
	 }
	 // As soon as a blue loses a killing spree, stop the tweening and scale down the area indicator //
	 else if(blueCount <= redCount && gameObject.transform.tag == "BlueWarrior" && insideArea == true)
	 {
		// iTween.Stop with no arguments stops every tween in the scene.
		iTween.Stop();
		territoryCol.localScale = Vector3.zero;
	 }
	 
	 // If the warriors red, and more reds are in the area than blues, the reds start taking control //
	if(gameObject.transform.tag == "RedWarrior" && controlledBy != "Red Team" && redCount > blueCount && insideArea == true)
	{
		// Territory Colliders scale is set to expand over a few seconds //
		territoryCol.localScale = new Vector3(0, 2, 2);
		
		iTween.Defaults.time = 10;
		iTween.ScaleAdd(territoryCol.gameObject, iTween.Hash("x", 2, "easeType", "easeInQuad"));
		iTween.ColorTo(territoryCol.gameObject, theColour, 10);
		
	}
	 // As soon as a red loses a killing spree, stop the tweening and scale down the area indicator //
	else if(redCount <= blueCount && gameObject.transform.tag == "RedWarrior" && insideArea == true)
	 {
	 	iTween.Stop();
		territoryCol.localScale = Vector3.zero;
	 }

}

/// <summary>
/// Names this warrior's team as controller, hides and whitens the indicator, and broadcasts Winning
/// as a buffered RPC so that every peer, including late joiners, recolours the flags.
/// </summary>
public virtual void AreaSecured()
{
	if (gameObject.transform.tag == "RedWarrior")
		controlledBy = "Red Team";
	
	if (gameObject.transform.tag == "BlueWarrior")
		controlledBy = "Blue Team";
	
	territoryCol.renderer.material.color = Color.white;
	// Territory Colliders scale to 0 //
	territoryCol.localScale = Vector3.zero;
	
	networkView.RPC("Winning", RPCMode.AllBuffered, controlledBy);
}

// This is where the magic happens //
public virtual  void PerformAction( AnimEnumVal currentState  ){

// Perform one of the following actions given by currentState.
	switch(currentState){

// NORMAL IDLE ANIMATION //
	case AnimEnumVal.idle:
	
		// Idle stops and rewinds the crouch, floor and pull-back clips before cross-fading to a
		// looping idle, so none of them stay frozen on the character.
		animation.Rewind("PullBackarrow");
		animation.Rewind("FloorIdle");
		animation.Rewind("Crouch");
		animation.Rewind("FloorIdle");
		animation.Rewind("FrontCrawl");
		animation.Stop("Crouch");
		animation.Stop("FloorIdle");
		animation.Stop("PullBackArrow");
		animation.Stop("FrontCrawl");
		animation.Stop("FloorIdle");
		animation["idle"].wrapMode = WrapMode.Loop;
		animation.CrossFade("idle", .4f);
		break;
		
	// PLAYER IS RUNNING //	
	case AnimEnumVal.RunningRight:
		animation["RunRight"].wrapMode = WrapMode.Loop;
		animation.CrossFade("RunRight", .4f);
		break;
		
	// PLAYER IS RUNNING LEFT //	
	case AnimEnumVal.RunningLeft:
		animation["RunLeft"].wrapMode = WrapMode.Loop;
		animation.CrossFade("RunLeft", .4f);
		break;
		
	// PLAYER IS RUNNING FORWARD //	
	case AnimEnumVal.Running:
		animation.Rewind("PullBackarrow");
		animation.Rewind("FloorIdle");
		animation.Rewind("Crouch");
		animation.Stop("Crouch");
		animation.Stop("FloorIdle");
		animation.Stop("PullBackArrow");
		animation["Run"].wrapMode = WrapMode.Loop;
		animation.CrossFade("Run", .4f);
		break;
	
	// PLAYER IS RUNNING BACKWARDS //	
		case AnimEnumVal.RunningBackward:
		animation["RunBackward"].wrapMode = WrapMode.Loop;
		animation.CrossFade("RunBackward", .3f);
		break;
		
	//PLAYER IS SHOOTING
	// This first bit of shooting is the 'Pull Back' of arrow animation in preparation of shooting //
	case AnimEnumVal.Shooting:
		animation.Stop("idle");
		animation.Stop("Run");
		animation.Stop("RunRight");
		animation.Stop("RunLeft");
		animation.Stop("RunBackward");
		animation.Stop("PullBackArrow");
		animation["Reload"].wrapMode = WrapMode.Once;
		// In the legacy Animation component, higher layers take precedence. Reload and
		// StrafeForward use layer 4, Jump and Land use 5, and the floor clips use 6.
		animation["Reload"].layer = 4;
		animation.CrossFade("Reload", .2f);
		break;
	//RELEASE SHOOT
	case AnimEnumVal.ReleaseShoot:
		animation["PullBackArrow"].enabled = false;
		break;

	// PLAYER IS STILL SHOOTING IN PREPARATION //
	case AnimEnumVal.PullBackArrow:
		animation.Stop("idle");
		animation.Stop("Run");
		animation.Stop("RunRight");
		animation.Stop("RunLeft");
		animation.Stop("RunBackward");
		animation["PullBackArrow"].enabled = true;
		// ClampForever holds the last frame, so the drawn bow stays drawn until another state
		// stops the clip.
		animation["PullBackArrow"].wrapMode = WrapMode.ClampForever;
		animation.CrossFade("PullBackArrow", .3f);
		break;
	// PLAYER IS RELOADING //
	case AnimEnumVal.Reloading:
		animation.CrossFade("Reload", .1f);
		break;
	// PLAYER IS STRAFING //
	case AnimEnumVal.StrafeRight:
		animation.Stop("Run");
		animation.Stop("RunRight");
		animation.Stop("RunLeft");
		animation.Stop("RunBackward");
		animation["StrafeRight"].wrapMode = WrapMode.Loop;
		animation.CrossFade("StrafeRight", .4f);
		break;
	case AnimEnumVal.StrafeLeft:
		animation.Stop("Run");
		animation.Stop("RunRight");
		animation.Stop("RunLeft");
		animation.Stop("RunBackward");
		animation["StrafeLeft"].wrapMode = WrapMode.Loop;
		animation.CrossFade("StrafeLeft", .4f);
		break;
	case AnimEnumVal.Strafing:
		animation.Stop("Run");
		animation.Stop("RunRight");
		animation.Stop("RunLeft");
		animation.Stop("RunBackward");
		animation["StrafeForward"].wrapMode = WrapMode.Loop;
		animation["StrafeForward"].layer = 4;
		animation.CrossFade("StrafeForward", .4f);
		break;
	case AnimEnumVal.StrafeBackward:
		animation.Stop("Run");
		animation.Stop("RunRight");
		animation.Stop("RunLeft");
		animation.Stop("RunBackward");
		animation["StrafeBackward"].wrapMode = WrapMode.Loop;
		animation.CrossFade("StrafeBackward", .4f);
		break;
	// PLAYER IS JUMPING //
	case AnimEnumVal.Jumping:
		animation.Stop("Run");
		animation.Stop("RunRight");
		animation.Stop("RunLeft");
		animation.Stop("RunBackward");
		animation.Rewind("Run");
		animation.Rewind("RunRight");
		animation.Rewind("RunLeft");
		animation.Rewind("RunBackward");
		animation["Jump"].layer = 5;
		// Blend fades Jump in to full weight over 0.1 s on its own layer without fading out the
		// other clips.
		animation.Blend("Jump", 1, 0.1f);
		break;
		
	// PLAYER HAS JUST LANDED FROM JUMP //
	case AnimEnumVal.Landed:
		animation.Stop("Run");
		animation.Stop("RunRight");
		animation.Stop("RunLeft");
		animation.Stop("RunBackward");
		animation["Land"].layer = 5;
		animation.CrossFade("Land", .1f);
		break;
		
	// PLAYER IS CROUCHED //
	case AnimEnumVal.Crouching:
		animation.Stop("Run");
		animation.Stop("RunRight");
		animation.Stop("RunLeft");
		animation.Stop("RunBackward");
		animation.Stop("idle");
		animation["Crouch"].wrapMode = WrapMode.ClampForever;
		animation.CrossFade("Crouch", .3f);
		break;
		
	// CROUCH SHOOTING //
	case AnimEnumVal.CrouchForward:
		animation.Stop("Run");
		animation.Stop("RunRight");
		animation.Stop("RunLeft");
		animation.Stop("RunBackward");
		animation.Stop("idle");
		animation.Stop("Crouch");
		animation["CrouchForward"].wrapMode = WrapMode.Loop;
		animation.CrossFade("CrouchForward", .4f);
		break;
		
	case AnimEnumVal.CrouchLeft:
		animation.Stop("Run");
		animation.Stop("RunRight");
		animation.Stop("RunLeft");
		animation.Stop("RunBackward");
		animation.Stop("idle");
		animation.Stop("Crouch");
		animation["CrouchStrafeLeft"].wrapMode = WrapMode.Loop;
		animation.CrossFade("CrouchStrafeLeft", .4f);
		break;
		
	case AnimEnumVal.CrouchRight:
		animation.Stop("Run");
		animation.Stop("RunRight");
		animation.Stop("RunLeft");
		animation.Stop("RunBackward");
		animation.Stop("idle");
		animation.Stop("Crouch");
		animation["CrouchStrafeRight"].wrapMode = WrapMode.Loop;
		animation.CrossFade("CrouchStrafeRight", .4f);
		break;
		
	case AnimEnumVal.CrouchBackward:
		animation.Stop("Run");
		animation.Stop("RunRight");
		animation.Stop("RunLeft");
		animation.Stop("RunBackward");
		animation.Stop("idle");
		animation.Stop("Crouch");
		animation["CrouchBackward"].wrapMode = WrapMode.Loop;
		animation.CrossFade("CrouchBackward", .4f);
		break;
	// PLAYER RELEASE CROUCH //
	case AnimEnumVal.ReleaseCrouch:
		animation.Stop("Crouch");
		animation.Stop("CrouchStrafeRight");
		animation.Stop("CrouchStrafeLeft");
		animation.Stop("CrouchForward");
		animation.Stop("CrouchBackward");
		animation.Rewind("Crouch");
		animation.Rewind("CrouchStrafeRight");
		animation.Rewind("CrouchStrafeLeft");
		animation.Rewind("CrouchForward");
		animation.Rewind("CrouchBackward");
		break;
		
	// PLAYER IS FLOORED //
	case AnimEnumVal.Floored:
		animation.Stop("Run");
		animation.Stop("RunRight");
		animation.Stop("RunLeft");
		animation.Stop("RunBackward");
		animation.Stop("idle");
		animation.Stop("Crouch");
		animation.Stop("StrafeForward");
		animation.Stop("StrafeBackward");
		animation.Stop("StrafeRight");
		animation.Stop("StrafeLeft");
		animation.Stop("Stab1");
		animation.Stop("Stab2");
		animation.Rewind("Run");
		animation.Rewind("RunRight");
		animation.Rewind("RunLeft");
		animation.Rewind("RunBackward");
		animation.Rewind("idle");
		animation.Rewind("Crouch");
		animation.Rewind("StrafeForward");
		animation.Rewind("StrafeBackward");
		animation.Rewind("StrafeRight");
		animation.Rewind("StrafeLeft");
		animation.Rewind("Stab1");
		animation.Rewind("Stab2");
		// The floor clips sit on layer 6 so they override every standing animation.
		animation["FloorIdle"].layer = 6;
		animation["FloorIdle"].wrapMode = WrapMode.Loop;
		animation.CrossFade("FloorIdle", .2f);
		break;
		
	// PLAYER IS CRAWLING ARROUND //
	case AnimEnumVal.FrontCrawl:
		animation.Stop("Run");
		animation.Stop("RunRight");
		animation.Stop("RunLeft");
		animation.Stop("RunBackward");
		animation.Stop("idle");
		animation.Stop("Crouch");
		animation.Stop("Stab1");
		animation.Stop("Stab2");
		animation.Stop("StrafeForward");
		animation.Stop("StrafeBackward");
		animation.Stop("StrafeRight");
		animation.Stop("StrafeLeft");
		animation.Rewind("Run");
		animation.Rewind("RunRight");
		animation.Rewind("RunLeft");
		animation.Rewind("RunBackward");
		animation.Rewind("idle");
		animation.Rewind("Crouch");
		animation.Rewind("StrafeForward");
		animation.Rewind("StrafeBackward");
		animation.Rewind("StrafeRight");
		animation.Rewind("StrafeLeft");
		animation.Rewind("Stab1");
		animation.Rewind("Stab2");
		animation["FrontCrawl"].layer = 6;
		animation["FrontCrawl"].wrapMode = WrapMode.Loop;
		animation.CrossFade("FrontCrawl", .2f);
		break;
	
	case AnimEnumVal.Stabbing:
		animation.Stop("Run");
		animation.Stop("RunRight");
		animation.Stop("RunLeft");
		animation.Stop("RunBackward");
		animation.Stop("idle");
		animation.Stop("Crouch");
		animation.Stop("StrafeForward");
		animation.Stop("StrafeBackward");
		animation.Stop("StrafeRight");
		animation.Stop("StrafeLeft");
		animation.Rewind("Run");
		animation.Rewind("RunRight");
		animation.Rewind("RunLeft");
		animation.Rewind("RunBackward");
		animation.Rewind("idle");
		animation.Rewind("Crouch");
		animation.Rewind("StrafeForward");
		animation.Rewind("StrafeBackward");
		animation.Rewind("StrafeRight");
		animation.Rewind("StrafeLeft");
		animation["Stab2"].wrapMode = WrapMode.ClampForever;
		animation.CrossFade("Stab2", .2f);
		break;
	
	case AnimEnumVal.ReleaseStab:
		animation.Stop("Stab1");
		animation.Stop("Stab2");
		animation.Rewind("Stab1");
		animation.Rewind("Stab2");
		break;

	case AnimEnumVal.ReleaseFloored:

		animation["FloorIdle"].enabled = false;
		animation["FrontCrawl"].enabled = false;
		animation.Stop("FloorIdle");
		animation.Rewind("FloorIdle");
		animation.Rewind("FrontCrawl");
		animation.Stop("FrontCrawl");
		break;

	}}
 
/// <summary>
/// Schedules the two repeating timers: BleedOut starts after 1 s and GainControl after 4 s, and
/// both then run every 0.1 s.
/// </summary>
public virtual  void Main()
{
	InvokeRepeating("BleedOut", 1, 0.1f);
	InvokeRepeating("GainControl", 4, 0.1f);
}
}
