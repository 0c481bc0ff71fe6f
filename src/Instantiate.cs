using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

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
		// The scene must contain an object named PauseScreen that has a GUITexture.
		GameObject.Find("PauseScreen").guiTexture.enabled = false;
		if (MasterServerGUI.gameOver)
		{
			Transform[] array = (Transform[])UnityEngine.Object.FindObjectsOfType(typeof(Transform));
			int length = Extensions.get_length(array);
			for (int i = 0; i < length; i++)
			{
				// Every transform is sent GameOver(false), and objects without that method are
				// skipped silently.
				array[i].SendMessage("GameOver", false, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public virtual void SpawnBluePlayer(string username)
	{
		// Group 0 is the group whose buffered calls are removed on disconnect. A username "p1"
		// becomes "-p1(Blue Team)".
		Transform transform = (Transform)UnityEngine.Network.Instantiate(WarriorBlue, BlueSpawnPoint.position, Quaternion.identity, 0);
		((UnityEngine.Object)transform).name = RuntimeServices.op_Addition(RuntimeServices.op_Addition("-", username), "(Blue Team)");
		transform.transform.SendMessage("TheUsername", username, SendMessageOptions.DontRequireReceiver);
	}

	public virtual void SpawnRedPlayer(string username)
	{
		Transform transform = (Transform)UnityEngine.Network.Instantiate(WarriorRed, RedSpawnPoint.position, Quaternion.identity, 0);
		((UnityEngine.Object)transform).name = RuntimeServices.op_Addition(RuntimeServices.op_Addition("-", username), "(Red Team)");
		transform.transform.SendMessage("TheUsername", username, SendMessageOptions.DontRequireReceiver);
	}

	public virtual void OnPlayerDisconnected(NetworkPlayer player)
	{
		Debug.Log("Server Destroying Player");
		// Buffered RPCs are removed first, so players who join later are not sent this player's
		// spawn calls.
		UnityEngine.Network.RemoveRPCs(player, 0);
		UnityEngine.Network.DestroyPlayerObjects(player);
	}

	public virtual void Main()
	{
	}
}
