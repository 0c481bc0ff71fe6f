/*
 * Draws the title screen, with a demo label in the bottom-right corner and a button that loads the
 * scene named MasterServer.
 */
using UnityEngine;

[System.Serializable]
public class Menu : MonoBehaviour {

	public GUIStyle MenuStyle;

	public void OnGUI () {
		
		GUI.Label (new Rect(Screen.width-220, Screen.height-30, 220, 30),"TheHuntDEMO");
	
		// The x value width/2-175 centres this 350-wide button horizontally.
		if (GUI.Button (new Rect(Screen.width/2-175, Screen.height/2-50,350,50), "Welcome To The Hunt, Click Here To Start", MenuStyle)){
			Application.LoadLevel("MasterServer");
		}

	}
}
