using UnityEngine;
using System.Text.RegularExpressions;

[System.Serializable]
[ExecuteInEditMode]
public class TimeLeft : MonoBehaviour {
	/// <summary>
	/// Start overrides this to 420 seconds, seven minutes.
	/// </summary>
	public static float timeRemaining = 600;
	public string theWinner = "";
	bool sendTimeLimit;
	bool begunSong;
	public Camera theCam;
	
	public void Start () {
		timeRemaining = 420; 
		sendTimeLimit = false;
		begunSong = false;
		transform.guiText.text = "";
	}
	
	public void Update () {
		
		// Each peer counts down locally; the RPC below overwrites it with the sender's value.
		timeRemaining -= 1 * Time.deltaTime; // Remove time
		
	
		
		// The final-minute warning refreshes each frame; begunSong makes the ending theme start
		// once.
		if (timeRemaining <= 60 && timeRemaining > 0) { // When there are 60 seconds remaining, check the game progress

			
			theWinner = maincharactercontrol.theWinner; // Retrieve from the Winning function
			
			if(theWinner != "")
				transform.guiText.text = "Only " + Mathf.Round(timeRemaining) + " Seconds Remaining! " + theWinner + " Are Winning";
			else
				transform.guiText.text = "Only " + Mathf.Round(timeRemaining) + " Seconds Remaining! Take over the fortress to win!";
			
		
			sendTimeLimit = true;
			if(begunSong == false) { //Start the ending theme
				theCam.gameObject.SendMessage("EndingTheme", SendMessageOptions.DontRequireReceiver);
				begunSong = true;
			}
		}
		
		// Clamped to 0 so later frames skip the warning block; every Transform gets "GameOver"
		// each frame from then on.
		if (timeRemaining < 0) {
			
			timeRemaining = 0;
			Screen.lockCursor = false;
			Screen.showCursor = true;
			
			Transform[] AllObjs = (Transform[]) Object.FindObjectsOfType(typeof(Transform)); // Find all objects in the scene
			
			int x = 0;
			while (x < AllObjs.Length) {
				AllObjs[x].SendMessage("GameOver", true, SendMessageOptions.DontRequireReceiver); // Call the gameover method for all objects
				x++;
			}
			
			
			// Throws if either list is empty; entries are split on blank lines.
			string[] names = Regex.Split(MasterServerGUI.usernameList[0].ToString(), "\n\n"); // Get player names
			string[] scores = Regex.Split(MasterServerGUI.scoreList[0].ToString(), "\n\n"); // Get player scores
		
			// Show who won the game
			if(theWinner != "")
				transform.guiText.text = "Game Over. " + theWinner + " Won The Control Of The Fortress";
			else
				transform.guiText.text = "Game Over. No Team Took Control Of The Fortress";
			
			// Stops time broadcasts once the match ends.
			sendTimeLimit = false;
			
		}
		
		// Send a time limit to all the clients with this script
		if (sendTimeLimit == true) 
			networkView.RPC ("SendTimeOut", RPCMode.All, timeRemaining);
		
	}
	
	// Retrieve our time limit
	[RPC]
	public void SendTimeOut (float time)
	 {
		timeRemaining = time;
	}
}
