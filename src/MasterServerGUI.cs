using UnityEngine;
using System.Collections;
using System.Globalization;

/// <summary>
/// The lobby on the object "ConnectionGUI", kept across level loads: the player's name, hosting a game,
/// the team pick and the options in the level, Disconnect, and the game-over board. It holds the values
/// that the scripts share and posts the player's values to the score server.
/// </summary>
[System.Serializable]
public class MasterServerGUI : MonoBehaviour {

	public static bool EnteredLobby;
	public static bool ServerControls;
	public static bool TeamSelection;
	public static string GameInfo;
	public static bool gameOver;
	public static float sensitivityXVal = 4;
	public static float sensitivityYVal = 1;
	public static int runStatus = 1;
	public static int strafeStatus = 1;
	public static int barStatus = 1;
	public static int healthStatus = 1;
	public static int crawlStatus = 1;
	public static int jumpResStatus = 1;
	public static int maxWidthStatus = 1;
	public static string USERNAME;
	public static float SPEED;
	public static float STAB_POWER;
	public static float BLEED_OUT;
	public static float HEALING;
	public static float BOW_POWER;
	public static int hostedLevelID;
	// The same shared list of player names that the info board shows.
	public static UnityScript.Lang.Array usernameList = InfoScoreBoard.usernameList;
	public static UnityScript.Lang.Array scoreList = new UnityScript.Lang.Array();

	public string scoreServerURL;
	public int levelToHost = 2;

	public void Awake () {
		DontDestroyOnLoad(gameObject);
	}

	public void OnGUI () {
		if (!Network.isServer) {
			GUILayout.Label("Your Name");
			USERNAME = GUILayout.TextField(USERNAME);
			if (GUILayout.Button("Host Game")) {
				Network.InitializeServer(32, 25000, false);
				hostedLevelID = levelToHost;
				Application.LoadLevel(hostedLevelID);
			}
			return;
		}

		if (EnteredLobby) {
			GUILayout.Label(GameInfo);
			GUILayout.Label("Sensitivity X");
			sensitivityXVal = GUILayout.HorizontalSlider(sensitivityXVal, 0.1f, 10);
			GUILayout.Label("Sensitivity Y");
			sensitivityYVal = GUILayout.HorizontalSlider(sensitivityYVal, 0.1f, 10);
			if (TeamSelection) {
				Instantiate level = (Instantiate)FindObjectOfType(typeof(Instantiate));
				if (GUILayout.Button("Blue Team")) {
					level.SpawnBluePlayer(USERNAME);
					TeamSelection = false;
					EnteredLobby = false;
				}
				else if (GUILayout.Button("Red Team")) {
					level.SpawnRedPlayer(USERNAME);
					TeamSelection = false;
					EnteredLobby = false;
				}
			}
		}

		if ((ServerControls || gameOver) && GUILayout.Button("Disconnect")) {
			Network.Disconnect();
			// The lobby scene brings its own ConnectionGUI.
			Destroy(gameObject);
			Application.LoadLevel("MasterServer");
		}

		if (gameOver && usernameList.length > 0 && scoreList.length > 0) {
			GUILayout.Label("Game Over");
			string[] names = ((string)usernameList[0] ?? "").Split("\n\n");
			string[] scores = ((string)scoreList[0] ?? "").Split("\n\n");
			for (int i = 0; i < names.Length && i < scores.Length; i++)
				GUILayout.Label(names[i] + ": " + scores[i]);
		}
	}

	public void GameOver (bool over) {
		gameOver = over;
	}

	/// <summary>
	/// Posts the player's values to the score server, then puts the names and scores of every player of
	/// that level into usernameList[0] and scoreList[0], entries separated by a blank line.
	/// </summary>
	public IEnumerator UpdateServerValues (string username, float speed, float stabPower, float bleedOut, float healing, float bowPower, int score, int level) {
		WWWForm form = new WWWForm();
		form.AddField("username", username);
		form.AddField("speed", speed.ToString(CultureInfo.InvariantCulture));
		form.AddField("stabPower", stabPower.ToString(CultureInfo.InvariantCulture));
		form.AddField("bleedOut", bleedOut.ToString(CultureInfo.InvariantCulture));
		form.AddField("healing", healing.ToString(CultureInfo.InvariantCulture));
		form.AddField("bowPower", bowPower.ToString(CultureInfo.InvariantCulture));
		form.AddField("score", score);
		form.AddField("level", level);
		WWW reply = new WWW(scoreServerURL, form);
		yield return reply;
		if (reply.error != null) {
			Debug.Log("Score server: " + reply.error);
			yield break;
		}
		string names = "";
		string scores = "";
		foreach (string line in reply.text.Split('\n')) {
			string[] entry = line.Split('\t');
			if (entry.Length < 2) continue;
			names += (names == "" ? "" : "\n\n") + entry[0];
			scores += (scores == "" ? "" : "\n\n") + entry[1];
		}
		usernameList[0] = names;
		scoreList[0] = scores;
	}
}
