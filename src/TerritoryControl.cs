using UnityEngine;
using System.Collections;

[System.Serializable]
public class TerritoryControl : MonoBehaviour {
	
	//Blue team count
	public static int blueCount;
	//Red team count
	public static int redCount;
	/// <summary>
	/// Set in Start from the parent's tag; stays default if the parent has neither warrior tag.
	/// </summary>
	public Color theColour;
	public string controlledBy;
	public bool insideArea;
	public bool doneTweening;
	
	public void Start () {
		//Set initial territory size to 0
		Vector3 scale = transform.localScale;
		scale.x = 0;
		scale.y = 0;
		scale.z = 0;
		transform.localScale = scale;
		// If the Territory is controlled by blue warriors, then blue will gain control
		// If the Territory is controlled by red warriors, then red will gain control
		if (transform.parent.tag == "BlueWarrior")
			theColour = Color.blue;
		if (transform.parent.tag == "RedWarrior")
			theColour = Color.red;
	}
	
	/// <summary>
	/// Counts only when this object carries a team tag and the other collider is tagged
	/// "Territory".
	/// </summary>
	public void OnTriggerEnter (Collider col) {
		// If a blue or red warrior enters the territory, then count them
		// Return a message saying they are in the area
		if (gameObject.tag == "BlueWarrior" && col.gameObject.tag == "Territory") {
			blueCount++;
			insideArea = true;
			transform.parent.GetComponent<maincharactercontrol>().DebugInfo = "Inside Territory!!!!";
		}
		
		if (gameObject.tag == "RedWarrior" && col.gameObject.tag == "Territory") {
			redCount++;
			insideArea = true;
			transform.parent.GetComponent<maincharactercontrol>().DebugInfo = "Inside Territory!!!!";
		}
	}
	
	//If objects are at the gate, but exit the gate
	//Remove them from the counter
	//Return a message saying they have exited
	public void OnTriggerExit (Collider exit) {
		// Exit checks the same tags as entry, so each counted entry is taken back on exit.
		if (gameObject.tag == "BlueWarrior" && exit.gameObject.tag == "Territory")  {
			blueCount--;
			insideArea = false;
			transform.parent.GetComponent<maincharactercontrol>().DebugInfo = "Outside Territory!!!!";
			
		}
		
		if (gameObject.tag == "RedWarrior" && exit.gameObject.tag == "Territory")  {
			redCount--;
			insideArea = false;
			transform.parent.GetComponent<maincharactercontrol>().DebugInfo = "Outside Territory!!!!";
		}
		Vector3 scale = transform.localScale;
		scale.x = 0;
		scale.y = 0;
		scale.z = 0;
		// Any exit collapses the capture indicator back to zero scale.
		transform.localScale = scale;
	}
	
	//When the size of the area reaches 1
	//Record which team controls the area and set its colour to white
	//Then tell everyone which team is winning
	public void Update () {
		// Scale x reaching 1 marks full capture; x is reset to 0 so the broadcast fires once per
		// capture.
		if (transform.localScale.x >= 1) {  //When the area is fully captured
			if (transform.parent.tag == "RedWarrior")
				controlledBy = "Red Team";
			if (transform.parent.tag == "BlueWarrior")
				controlledBy = "Blue Team";
			gameObject.renderer.material.color = Color.white;
			transform.parent.networkView.RPC("Winning", RPCMode.AllBuffered, controlledBy);
			Vector3 scale = transform.localScale;
			scale.x = 0;
			transform.localScale = scale;
		}
	}
	
	//if the area is not controlled by the blue team
	//and the tag is blue tag team
	//and bluecount is greater than red count
	//and the area is set to the 'inside' value
	//Then do the following:
	//	-Tween the scale size of the area
	//  -Tween the colour of the area to the team colour
	//  -Tell the blue players they are gaining control
	//  -Otherwise, tell them to eliminate more of the other team
	
	public void GainControl () {
		// Each team branch needs its own parent tag, no existing control, a majority, and presence
		// inside.
		// Tie counts fail this, and the else-if then shows the message to this team alone.
		if (transform.parent.tag == "BlueWarrior" && controlledBy != "Blue Team" && blueCount > redCount && insideArea == true) {
			Vector3 scale = transform.localScale;
			scale.x = 0;
			scale.y = 1;
			scale.z = 1;
			transform.localScale = scale;
			// Sets the global iTween default, affecting every later tween without an explicit
			// time.
			iTween.Defaults.time = 10f;
			// Grows x from 0 to 1 over 10 seconds, which Update treats as capture.
			iTween.ScaleAdd(gameObject, iTween.Hash("x", 1,"easeType","easeInQuad"));
			iTween.ColorTo(gameObject, theColour, 10f);
			transform.parent.GetComponent<maincharactercontrol>().DebugInfo = "Gaining Control!!!!";
			
		}	
		else if (transform.parent.tag == "BlueWarrior" && blueCount <= redCount) {
			StartCoroutine(InfoMessage("Reds"));
		}
		
		// Same as above but with red.
		if (transform.parent.tag == "RedWarrior" && controlledBy != "Red Team" && redCount > blueCount && insideArea == true) {
			Vector3 scale = transform.localScale;
			scale.x = 0;
			scale.y = 1;
			scale.z = 1;
			transform.localScale = scale;
			iTween.Defaults.time = 10f;
			iTween.ScaleAdd(gameObject, iTween.Hash("x", 1,"easeType","easeInQuad"));
			iTween.ColorTo(gameObject, theColour, 10f);
			transform.parent.GetComponent<maincharactercontrol>().DebugInfo = "Gaining Control!!!!";
		}
		else if (transform.parent.tag == "RedWarrior" && redCount <= blueCount) {
			StartCoroutine(InfoMessage("Blues"));
		}
	}
	
	//This is an IEnumerator method that sets the message shown in the corner
	public IEnumerator InfoMessage (string team) {
		// Restored after 3 seconds; a second call within that window saves the temporary text and
		// restores that instead.
		string oldText = transform.parent.GetComponent<maincharactercontrol>().BleedingText.guiText.text;
		transform.parent.GetComponent<maincharactercontrol>().BleedingText.guiText.text = "Eliminate More " + team + " to Gain Control of the Area";
		yield return new WaitForSeconds(3);
		transform.parent.GetComponent<maincharactercontrol>().BleedingText.guiText.text = oldText;
	}
}
