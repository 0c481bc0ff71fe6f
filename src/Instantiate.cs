/*
 * Puts the networked match scene into its starting state on Awake by setting the static
 * MasterServerGUI flags to lobby and team-selection mode and hiding the pause screen. If a
 * previous game ended, it also sends GameOver(false) to every Transform in the scene. The two
 * spawn methods network-instantiate a team's warrior at that team's spawn point and hand it the
 * username. When a player disconnects, the buffered RPCs and objects that player owns are removed.
 */
using System;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class Instantiate : MonoBehaviour
{
	public Transform WarriorBlue;

	public Transform WarriorRed;

	public Transform SpawnPlayerRed;

	public Transform BlueSpawnPoint;

	public Transform RedSpawnPoint;

	[NonSerialized]
	public static string blueOrRed;

	public virtual void Awake()
	{
		MasterServerGUI.EnteredLobby = true;
		MasterServerGUI.ServerControls = false;
		MasterServerGUI.TeamSelection = true;
		MasterServerGUI.GameInfo = string.Empty;
		// Needs an object named PauseScreen with a GUITexture to exist; otherwise this line
		// throws.
		GameObject.Find("PauseScreen").guiTexture.enabled = false;
		if (MasterServerGUI.gameOver)
		{
			Transform[] array = (Transform[])UnityEngine.Object.FindObjectsOfType(typeof(Transform));
			for (int i = 0; i < array.Length; i++)
			{
				// DontRequireReceiver lets objects without a GameOver handler be skipped without
				// an error.
				array[i].SendMessage("GameOver", false, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public virtual void SpawnBluePlayer(string username)
	{
		Transform warrior = (Transform)Network.Instantiate(WarriorBlue, BlueSpawnPoint.position, Quaternion.identity, 0);
		// For username "Ann" the object is named "-Ann(Blue Team)".
		warrior.name = "-" + username + "(Blue Team)";
		warrior.SendMessage("TheUsername", username, SendMessageOptions.DontRequireReceiver);
	}

	public virtual void SpawnRedPlayer(string username)
	{
		Transform warrior = (Transform)Network.Instantiate(WarriorRed, RedSpawnPoint.position, Quaternion.identity, 0);
		warrior.name = "-" + username + "(Red Team)";
		warrior.SendMessage("TheUsername", username, SendMessageOptions.DontRequireReceiver);
	}

	public virtual void OnPlayerDisconnected(NetworkPlayer player)
	{
		Debug.Log("Server Destroying Player");
		// Removes that player's buffered RPCs first so they are not replayed to clients that join
		// later.
		Network.RemoveRPCs(player, 0);
		Network.DestroyPlayerObjects(player);
	}

	public virtual void Main()
	{
	}
}
