// The game's scenes, built in code as a level designer would lay them out in Unity: "Menu", "MasterServer"
// and the fortress level "Fortress". Art is a blank placeholder: textures, clips and materials with a name.
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// The MasterServer builder is a lambda, so the URL given at start stays captured and reaches
	/// the lobby each time that scene is built.
	/// </summary>
	public static void Register(string scoreServerUrl)
	{
		Host.RegisterScene("Menu", Menu);
		Host.RegisterScene("MasterServer", () => MasterServer(scoreServerUrl));
		Host.RegisterScene("Fortress", Fortress);
	}

	/// <summary>
	/// The parent is set before localPosition, so x, y, z are an offset from the parent, or the
	/// world position when there is none. For example, Part("ShootPoint", body, 0, 0, 1.2f) puts
	/// the point 1.2 ahead of the warrior's root.
	/// </summary>
	static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// Each call adds another BoxCollider, so one object can carry several, as the boar's body and
	/// its larger sight trigger do.
	/// </summary>
	static BoxCollider Box(GameObject go, float x, float y, float z, bool trigger = false)
	{
		var box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(x, y, z);
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// The Renderer stub's material setter stores a clone, so setting color on this new Material
	/// touches only this renderer.
	/// </summary>
	static Renderer Paint(GameObject go, string material, Color color)
	{
		var renderer = go.AddComponent<Renderer>();
		renderer.material = new Material(material) { color = color };
		return renderer;
	}

	static void Menu()
	{
		Make("Menu").AddComponent<Menu>().MenuStyle = new GUIStyle();
		Make("MouseCursor").AddComponent<MouseCursor>().cursorImage = new Texture("cursor");
	}

	static void MasterServer(string scoreServerUrl)
	{
		// MasterServerGUI keeps its object across level loads in Awake, so this URL is still set
		// when values are posted from Fortress.
		Make("ConnectionGUI").AddComponent<MasterServerGUI>().scoreServerURL = scoreServerUrl;
		// The iTween sample stops every tween once it is done, so it stays out of the fortress and its capture.
		var sample = Make("ScaleSample");
		Paint(sample, "sample", Color.white);
		sample.AddComponent<ScaleSample>();
	}

	/// <summary>
	/// Order matters: PauseScreen must exist before GameObject.Find looks it up for the warriors,
	/// and the arrow, knife and ragdoll prefabs must exist before the warriors that hold them,
	/// which come before the level and board that reference them.
	/// </summary>
	static void Fortress()
	{
		// A box 1 high centred at -0.5 puts the ground's top at y = 0, the height the other
		// objects are placed against.
		Box(Make("Ground", null, 0, -0.5f, 0), 400, 1, 400);
		// Centred at y 5 with height 10, the castle's box spans 0 to 10 and stands on the ground.
		var castle = Make("Castle", null, 60, 5, 0);
		castle.tag = "Castle";
		Box(castle, 20, 10, 20);
		Make("PauseScreen").AddComponent<GUITexture>();

		// Placed 40 up and 40 back and pitched 45 degrees down, the main camera looks at the
		// ground near the origin, where the spawn points are.
		var mainCamera = Make("Main Camera", null, 0, 40, -40);
		// Camera.main looks for this tag, so this camera is the one it returns while enabled.
		mainCamera.tag = "MainCamera";
		mainCamera.transform.rotation = Quaternion.Euler(45, 0, 0);
		mainCamera.AddComponent<Camera>();
		mainCamera.AddComponent<AudioSource>();
		var sounds = mainCamera.AddComponent<Sounds>();
		sounds.openingSequence = new AudioClip("OpeningTheme");
		sounds.endingSequence = new AudioClip("EndingTheme");
		var menuCamera = Make("MenuCamera", null, 0, 20, -20).AddComponent<Camera>();

		var time = Make("TimeLeft");
		time.AddComponent<GUIText>();
		time.AddComponent<NetworkView>();
		time.AddComponent<TimeLeft>().theCam = mainCamera.camera;

		// Spawn points sit 1 above the ground; blue and red are 20 apart on z, and the two shared
		// points are 10 to either side of the blue one.
		var blueSpawn = Make("BlueSpawnPoint", null, 0, 1, 0);
		var redSpawn = Make("RedSpawnPoint", null, 0, 1, 20);
		var spawn2 = Make("SpawnPoint2", null, -10, 1, 0);
		var spawn3 = Make("SpawnPoint3", null, 10, 1, 0);
		var warriorSpawn = Make("WarriorSpawnPoint", null, 5, 1, 5);

		// Six flags in a row at z -30: x runs -15, -5, 5, 15, 25, 35 as i goes from 1 to 6.
		for (int i = 1; i <= 6; i++) Paint(Make("Flag" + i, null, -25 + 10 * i, 6, -30), "flag", Color.white);
		var territory = Make("Territory", null, 0, 1, -30);
		territory.tag = "Territory";
		Box(territory, 10, 4, 10, true);
		// Two triggers share the ZoomZone tag, at x 30 and -30, so a check on the tag treats both
		// alike.
		var zoom = Make("ZoomZone", null, 30, 1, 0);
		zoom.tag = "ZoomZone";
		Box(zoom, 10, 4, 10, true);
		var grass = Make("ZoomZoneGrass", null, -30, 1, 0);
		grass.tag = "ZoomZone";
		Box(grass, 10, 4, 10, true);

		// An arrow's name is also its tag, and each knife takes its team's arrow tag, so blue
		// knives and blue arrows both carry "BlueArrow".
		var blueArrow = Prefab(Arrow("BlueArrow"));
		var redArrow = Prefab(Arrow("RedArrow"));
		var blueKnife = Prefab(Knife("BlueKnife", "BlueArrow"));
		var redKnife = Prefab(Knife("RedKnife", "RedArrow"));
		var ragdoll = Prefab(Ragdoll());
		var pauseScreen = GameObject.Find("PauseScreen");
		// Both warriors share one ragdoll prefab, the two extra spawn points and the one
		// PauseScreen object.
		var blue = Prefab(Warrior(true, blueArrow, blueKnife, ragdoll, blueSpawn, spawn2, spawn3, pauseScreen));
		var red = Prefab(Warrior(false, redArrow, redKnife, ragdoll, redSpawn, spawn2, spawn3, pauseScreen));

		var level = Make("Instantiate").AddComponent<Instantiate>();
		level.WarriorBlue = blue.transform;
		level.WarriorRed = red.transform;
		level.BlueSpawnPoint = blueSpawn.transform;
		level.RedSpawnPoint = redSpawn.transform;
		// The red spawn's transform fills both RedSpawnPoint and SpawnPlayerRed.
		level.SpawnPlayerRed = redSpawn.transform;

		var board = Make("InfoScoreBoard");
		board.AddComponent<Camera>();
		// The scene's AudioListener lives on the board object and is also handed to the board
		// script as CameraAudioListener.
		var listener = board.AddComponent<AudioListener>();
		var info = board.AddComponent<InfoScoreBoard>();
		info.WarriorBlue = blue.transform;
		info.WarriorRed = red.transform;
		info.MenuCamera = menuCamera;
		info.WarriorSpawnPoint = warriorSpawn.transform;
		info.CameraAudioListener = listener;
		info.InfoBoardBckGrnd = new GUIStyle();

		var deadBoar = Make("DeadBoar");
		Paint(deadBoar, "deadboar", Color.white);
		// The boar prefab gets a prefab copy of the dead boar, while the boar placed directly in
		// the scene below gets the scene's DeadBoar object itself.
		var boarPrefab = Prefab(Boar(Prefab(deadBoar)));
		Make("RhineBoarSpawnPoint", null, 0, 0.75f, 40).AddComponent<RhineBoarSpawn>().theBoar = boarPrefab;
		// Centred at y 0.75, the boar's 1.5-high body box rests on the ground, at the same spot as
		// its spawn point.
		Boar(deadBoar).transform.position = new Vector3(0, 0.75f, 40);
		Box(Make("RhineBoarWayPoint1", null, -20, 1, 40), 2, 2, 2, true);
		Box(Make("RhineBoarWayPoint2", null, 20, 1, 40), 2, 2, 2, true);
		Box(Make("RhineBoarWayPoint3", null, 0, 1, 60), 2, 2, 2, true);

		// The cart's 1-high box is centred at y 1, so its bottom is at 0.5, where the wheels below
		// sit (local y -0.5).
		var cart = Make("Cart", null, 15, 1, 15);
		Box(cart, 2, 1, 3);
		var slip = Make("SlipMark");
		Paint(slip, "slip", Color.white);
		Prefab(slip);
		// On each side the collider wheel and the visual wheel share one local position; the
		// negative offset names the left pair, and each visual is tied to its own collider and to
		// the slip mark.
		foreach (float side in new[] { -1.2f, 1.2f })
		{
			var wheel = Make(side < 0 ? "WheelColliderL" : "WheelColliderR", cart.transform, side, -0.5f, 0).AddComponent<WheelCollider>();
			var visual = Make(side < 0 ? "WheelL" : "WheelR", cart.transform, side, -0.5f, 0).AddComponent<CartWheelAllignement>();
			visual.CorrespondingCollider = wheel;
			visual.SlipPrefab = slip;
		}

		var marker = Make("CursorMarker");
		// CursorHit is given the marker's own transform as its ray point.
		marker.AddComponent<CursorHit>().rayPoint = marker.transform;
		var orbit = Make("OrbitCamera");
		orbit.AddComponent<Camera>();
		orbit.AddComponent<OrbitCamera>().target = castle.transform;
		var barrel = Make("Barrel", null, -5, 1, 10);
		Box(barrel, 1, 2, 1);
		barrel.AddComponent<Collisions>();
		var gate = Make("Gate", null, 5, 1, -10);
		Box(gate, 4, 2, 1);
		gate.AddComponent<ChangeAttributes>();
		Make("Banner", null, 0, 3, -30).AddComponent<ParentChanger>();
	}

	static T Prefab<T>(T part) where T : Object => Host.Prefab(part);

	/// <summary>What arrows and knives share: a body that flies, a small box, and the network parts.</summary>
	static GameObject Missile(string name, string tag)
	{
		// Name and tag are set apart so that a knife can carry an arrow tag; each missile gets a
		// Rigidbody, a 0.2 cube collider and the network components.
		var missile = Make(name);
		missile.tag = tag;
		missile.AddComponent<Rigidbody>();
		Box(missile, 0.2f, 0.2f, 0.2f);
		missile.AddComponent<NetworkView>();
		missile.AddComponent<NetworkRigidbody>();
		missile.AddComponent<RigidAssign>();
		return missile;
	}

	static GameObject Arrow(string tag)
	{
		// The two bursts are children of the arrow, so they sit wherever it is.
		var arrow = Missile(tag, tag);
		arrow.AddComponent<AudioSource>();
		var script = arrow.AddComponent<ArrowScript>();
		script.thud = new AudioClip("thud");
		script.whistling = new AudioClip("whistling");
		(script.bloodBurst = Make("BloodBurst", arrow.transform).transform).gameObject.AddComponent<ParticleSystem>();
		(script.smokeBurst = Make("SmokeBurst", arrow.transform).transform).gameObject.AddComponent<ParticleSystem>();
		return arrow;
	}

	static GameObject Knife(string name, string tag)
	{
		var knife = Missile(name, tag);
		knife.AddComponent<KnifeScript>();
		return knife;
	}

	/// <summary>
	/// Ten bone names: Ragdoll makes them as children, and Warrior builds hit boxes of the same
	/// names.
	/// </summary>
	static readonly string[] Bones = { "neck", "body", "LUArm", "LLArm", "RUArm", "RLArm", "LThigh", "LLeg", "RThigh", "RLeg" };

	static GameObject Ragdoll()
	{
		var ragdoll = Make("WarriorRagdoll");
		// Each ragdoll bone sits at the ragdoll's origin and has no collider.
		foreach (var bone in Bones) Make(bone, ragdoll.transform);
		return ragdoll;
	}

	static GameObject Boar(GameObject deadBoar)
	{
		var boar = Make("RhineBoar");
		boar.AddComponent<NetworkView>();
		boar.AddComponent<Animation>();
		boar.AddComponent<Rigidbody>().useGravity = false;
		Box(boar, 2, 1.5f, 3);
		// What the boar sees: a player inside this box is chased.
		Box(boar, 20, 4, 20, true);
		boar.AddComponent<RhineBoar>().deadBoar = deadBoar;
		// The visible part is a painted child named Root, and the boar itself has no renderer.
		Paint(Make("Root", boar.transform), "boar", Color.white);
		return boar;
	}

	static Transform Part(string name, Transform parent, float x = 0, float y = 0, float z = 0) => Make(name, parent, x, y, z).transform;

	/// <summary>
	/// Builds one team's warrior prefab; the team picks its name, its tag and the layers of its hit
	/// boxes.
	/// </summary>
	static GameObject Warrior(bool blue, GameObject arrow, GameObject knife, GameObject ragdoll, GameObject spawn, GameObject spawn2, GameObject spawn3, GameObject pauseScreen)
	{
		string team = blue ? "Blue" : "Red";
		var root = Make("Warrior" + team);
		// The tag reads BlueWarrior or RedWarrior, and the territory counter below copies it.
		root.tag = team + "Warrior";
		var body = root.transform;
		var controller = root.AddComponent<CharacterController>();
		// A trigger, so that two warriors side by side hear each other (the stab area) and the zones hear them.
		controller.isTrigger = true;
		root.AddComponent<NetworkView>();
		root.AddComponent<AudioSource>();
		root.AddComponent<Animation>();
		// InstantDeath and the controller's two ragdoll fields all point at the same shared
		// ragdoll prefab.
		root.AddComponent<InstantDeath>().DeadWarriorRagdoll = ragdoll.transform;
		var m = root.AddComponent<maincharactercontrol>();
		m.MainCharacterControl = body;
		m.MainCharacter = controller;
		// Against gravity's 100, a jump of 20 rises 2 and lands in 0.4 s, well inside the jump resistance.
		m.jumpSpeed = 20;
		// The first-person camera sits on the head, so that it looks, and the bow aims, where the head turns.
		m.HeadLook = Part("HeadLook", body);
		m.arrowShootPoint = Part("ShootPoint", body, 0, 0, 1.2f);
		// Under the head, the start point is 4 behind and the zoom point is 0.5 right, 0.3 up and
		// 1.5 behind; the camera starts at the start point's offset, and CameraControls gets both
		// points.
		m.CamStartPoint = Part("CamStartPoint", m.HeadLook, 0, 0, -4);
		m.CamZoomPoint = Part("CamZoomPoint", m.HeadLook, 0.5f, 0.3f, -1.5f);
		m.ThisCamera = Make("Camera", m.HeadLook, 0, 0, -4);
		m.ThisCamera.AddComponent<Camera>();
		var zoom = m.ThisCamera.AddComponent<CameraControls>();
		zoom.startPoint = m.CamStartPoint;
		zoom.endPoint = m.CamZoomPoint;
		zoom.target = body;
		zoom.HeadPivot = m.HeadLook;
		// Its offset of 5 up and 10 back equals SmoothFollow's default height and distance, which
		// set its position again each LateUpdate.
		var follow = Make("FollowCamera", body, 0, 5, -10);
		follow.AddComponent<Camera>();
		follow.AddComponent<SmoothFollow>().target = body;
		m.TargetSphere = Part("TargetSphere", body, 0, 0.3f, 20);

		var label = Make("UsernameText", body, 0, 1.5f, 0);
		m.UsernameText = label.AddComponent<TextMesh>();
		Paint(label, "label", Color.white);
		(m.BleedingText = Make("BleedingText", body)).AddComponent<GUIText>();
		(m.UpgradeText = Make("UpgradeText", body)).AddComponent<GUIText>();
		(m.scoreText = Make("ScoreText", body)).AddComponent<GUIText>();
		(m.PauseText = Make("PauseText", body)).AddComponent<GUIText>();
		(m.BloodScreen = Make("BloodScreen", body)).AddComponent<GUITexture>().enabled = false;
		(m.cursorImage = Make("CursorImage", body)).AddComponent<GUITexture>().enabled = false;
		m.PauseScreen = pauseScreen;

		var indicator = Make("TerritoryIndicator", body);
		Paint(indicator, "territory", Color.white);
		indicator.AddComponent<TerritoryHUD>();
		m.territoryCol = indicator.transform;
		// The older territory counter, a small trigger of the team's tag.
		var counter = Make("TerritoryCounter", body);
		counter.tag = root.tag;
		// The kinematic Rigidbody lets this trigger report contacts without physics moving it.
		counter.AddComponent<Rigidbody>().isKinematic = true;
		Box(counter, 1, 1, 1, true);
		Paint(counter, "territory", Color.white);
		counter.AddComponent<TerritoryControl>();

		m.warriorMesh = Mesh("WarriorMesh", body);
		m.quiverMesh = Mesh("QuiverMesh", body);
		m.bowMesh = Mesh("BowMesh", body);
		m.arrowMesh = Mesh("ArrowMesh", body);
		m.knifeMesh = Mesh("KnifeMesh", body);
		// Blue warriors use layer 22 for the neck and 21 for the other bones, and red ones 20 and
		// 19, so the four sets lie on separate layers.
		int bodyLayer = blue ? 21 : 19;
		m.neck = Bone("neck", body, blue ? 22 : 20, 0, 0.85f, 0, 0.6f, 0.6f, 0.6f);
		// The body box, 1.4 high at -0.2, spans y -0.9 to 0.5, and the 0.6 neck box at 0.85 spans
		// 0.55 to 1.15, leaving a 0.05 gap.
		m.body = Bone("body", body, bodyLayer, 0, -0.2f, 0, 0.8f, 1.4f, 0.6f);
		// The limbs sit inside the body box, behind its front.
		m.LUArm = Bone("LUArm", body, bodyLayer, -0.3f, 0.3f, 0.1f);
		m.LLArm = Bone("LLArm", body, bodyLayer, -0.3f, 0, 0.1f);
		m.RUArm = Bone("RUArm", body, bodyLayer, 0.3f, 0.3f, 0.1f);
		m.RLArm = Bone("RLArm", body, bodyLayer, 0.3f, 0, 0.1f);
		m.LThigh = Bone("LThigh", body, bodyLayer, -0.2f, -0.4f, 0.1f);
		m.LLeg = Bone("LLeg", body, bodyLayer, -0.2f, -0.7f, 0.1f);
		m.RThigh = Bone("RThigh", body, bodyLayer, 0.2f, -0.4f, 0.1f);
		m.RLeg = Bone("RLeg", body, bodyLayer, 0.2f, -0.7f, 0.1f);

		m.SpawnPoint = spawn;
		m.SpawnPoint2 = spawn2;
		m.SpawnPoint3 = spawn3;
		// The controller holds the prefabs' Rigidbodies, not the objects.
		m.theArrow = arrow.rigidbody;
		m.theKnife = knife.rigidbody;
		m.WarriorRagdoll = ragdoll.transform;
		m.DeadWarriorRagdoll = ragdoll.transform;
		m.PowerBar = new Texture("PowerBar");
		m.BleedOutBar = new Texture("BleedOutBar");
		m.redFlagTexture = new Material("RedFlag") { color = Color.red };
		m.blueFlagTexture = new Material("BlueFlag") { color = Color.blue };
		// A chained assignment, so all six style fields share one GUIStyle instance.
		m.buttonStyle = m.winInfoStyle = m.PowerBarStyle = m.BleedBarStyle = m.BleedEmptyStyle = m.DeathTextStyle = new GUIStyle();
		m.shootClip = new AudioClip("shoot");
		m.pullBowClip = new AudioClip("pullBow");
		m.rustling = new AudioClip("rustling");
		m.death = new AudioClip("death");
		m.heartBeat = new AudioClip("heartBeat");
		m.walking = new AudioClip("walking");
		m.breakBone = new AudioClip("breakBone");
		m.knifing = new AudioClip("knifing");
		m.upgraded = new AudioClip("upgraded");
		return root;
	}

	/// <summary>
	/// Each mesh part is a child painted with a material of its own name.
	/// </summary>
	static Transform Mesh(string name, Transform parent)
	{
		var mesh = Make(name, parent);
		Paint(mesh, name, Color.white);
		return mesh.transform;
	}

	/// <summary>
	/// The layer goes on the bone object, and the size defaults to a 0.1 cube, as the limbs use.
	/// </summary>
	static Transform Bone(string name, Transform parent, int layer, float x, float y, float z, float sx = 0.1f, float sy = 0.1f, float sz = 0.1f)
	{
		var bone = Make(name, parent, x, y, z);
		bone.layer = layer;
		Box(bone, sx, sy, sz);
		return bone.transform;
	}
}
