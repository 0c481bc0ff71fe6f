/*
 * Draws the menu that shows before play and while tab is held. It has a team-picking window and a
 * tabbed info board whose Scoreboard page lists usernameList. Picking a team spawns that warrior
 * over the network at the spawn point, turns off this object's camera, the menu camera and the
 * audio listener, and marks the game as playing. Update then ties paused to the tab key during
 * play and forces it true before play. OnGUI draws both panels only while paused.
 */
using UnityEngine;

[System.Serializable]

public class InfoScoreBoard  : MonoBehaviour{

	
	/// <summary>
	/// These rects are computed from the screen size when the component is created, so they do not
	/// follow later resizes.
	/// </summary>
	private Rect windowRect = new Rect (Screen.width/2-400, Screen.height/2-100, 200, 200);
	private Rect windowRect2 = new Rect (Screen.width/2, Screen.height/2-200, 300, 100);
	private Rect ScoreboardWindow = new Rect (Screen.width/2, Screen.height/2+100, 400, 200);
	private Rect UpgradesWindow = new Rect (Screen.width/2, Screen.height/2+100, 400, 200);
	private Rect ControlsWindow = new Rect (Screen.width/2, Screen.height/2+100, 400, 200);
	[System.NonSerialized]
	public static UnityScript.Lang.Array usernameList = new UnityScript.Lang.Array();
	
	private bool CWActive;
	private bool UWActive;
	private bool SBWActive; 
	private bool paused;
	private bool PlayingGame;
	
	public Transform WarriorBlue;
	public Transform WarriorRed;
	public Camera MenuCamera;
	public Transform WarriorSpawnPoint;
	public AudioListener CameraAudioListener;

	
	private int selGridInt = 0;
	/// <summary>
	/// The grid uses 2 columns, so these three labels take two rows.
	/// </summary>
	private string[] selStrings = new string[] {"Scoreboard", "Upgrades", "Controls"};
	private string selectedButton;
	
	public GUIStyle InfoBoardBckGrnd;
	
	
	
	public void Start(){
		paused = true;
		PlayingGame = false;
		CWActive = false;
		UWActive = false;
		SBWActive = true;
		
		// Setting the length to 8 sizes the list to eight slots, and the scoreboard shows one
		// label per slot.
		usernameList.length = 8;
		}


     public void OnGUI(){
     	
     	if (paused == true){
     	// The rect returned by Window is stored back so that a dragged window keeps its position
     	// on the next frame.
     	windowRect = GUILayout.Window (0, windowRect, DoMyWindow, "Select Your Team");
		// The info board is drawn in the same OnGUI pass, outside the team window.
		DoMyWindow2(paused);
		}
		
	}


	public void DoMyWindow (int WindowID) {
	
 	GUILayout.Space(10);
 	
	GUILayout.Label("Select Team");
 	GUILayout.Space(3);
            if (GUILayout.Button ("Blue Team")) {
            
            	// Once a team is picked, paused is false, so a second click in the same GUI pass
            	// does not spawn a second warrior.
            	if (paused) {
            	// Spawns the prefab for every peer in network group 0.
            	Network.Instantiate(WarriorBlue, WarriorSpawnPoint.position, WarriorSpawnPoint.rotation,0);
            	paused = false;
            	// Passing false makes the call draw nothing.
            	DoMyWindow2(paused);
            	PlayingGame = true;
            	
            	CWActive = false;
    			UWActive = false;
    			SBWActive = false;
            	
            	// Turning off both menu cameras and this listener leaves the spawned warrior's
            	// camera and audio in use.
            	camera.enabled = false;
            	MenuCamera.enabled = false;
            	CameraAudioListener.enabled = false;
            	}
                
            }
	GUILayout.Space(3);
            if (GUILayout.Button ("Red Team")) {
            		if (paused) {
            	Network.Instantiate(WarriorRed, WarriorSpawnPoint.position, WarriorSpawnPoint.rotation,0);
            	paused = false;
            	DoMyWindow2(paused);
            	PlayingGame = true;
            	
            	CWActive = false;
    			UWActive = false;
    			SBWActive = false;
            	
            	camera.enabled = false;
            	MenuCamera.enabled = false;
            	CameraAudioListener.enabled = false;
            	}
                
            }
     GUILayout.Space(10);
}
		

		public void DoMyWindow2(bool paused){
			
			if (paused == true){
			
			selGridInt = GUILayout.SelectionGrid(selGridInt, selStrings, 2);
			
						
			// The grid index is mapped back to its label, and the checks below compare against
			// that label.
			selectedButton = selStrings[selGridInt];
			
			// This is a 600×400 area with the selected label as its title, drawn in the
			// InfoBoardBckGrnd style.
			GUILayout.BeginArea(new Rect(Screen.width/2-250, Screen.height/2-200, 600, 400), selectedButton, InfoBoardBckGrnd );
			
			
			if(selectedButton == "Scoreboard") {
				GUILayout.Label("Looking at the Scores");
				GUILayout.Space(5);
				GUILayout.BeginVertical();
			foreach(string username in usernameList)
 				 {
 					GUILayout.Label(username);
 					GUILayout.Space(2);
 				}
 			
 			GUILayout.EndVertical();
			
			GUILayout.Space(5);
			 }		
			
			if (selectedButton == "Upgrades") GUILayout.Label("Looking at Upgrades");
			if (selectedButton == "Controls") GUILayout.Label("Looking at Controls");
			
				
			GUILayout.EndArea();
			
			}
		}
	 
	 
	 
	 public void Update(){
	 	// Writes the selected tab to the console on every frame.
	 	Debug.Log(selectedButton);
	 	if (PlayingGame){
	 	
		 	// GetKeyDown is true only on the frame the key is pressed, so the board stays open
		 	// while tab is held and closes on release.
		 	if (Input.GetKeyDown ("tab")){
		 		paused = true;
		 		
		 	}
		 	
		 	else if (Input.GetKeyUp ("tab")){
		 		paused = false;
		 	}
		 	
		}else {
				// Until a team is picked, the menus stay forced open.
				paused = true;
			}
	 	
	 }
}
