// Stand-in for Unity's networking with one peer (Network, NetworkView, RPC), and for WWW/WWWForm, which make
// a real HTTP request. This peer is the server; Network.Instantiate clones and tells the clone; an RPC to All,
// AllBuffered or Server calls the [RPC] method here, and one to Others reaches no one. Objects that the host
// spawns for another player belong to that player: their isMine is false.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum RPCMode { Server, Others, OthersBuffered, All, AllBuffered }

	[AttributeUsage(AttributeTargets.Method)] public sealed class RPC : Attribute { }

	public struct NetworkPlayer
	{
		internal int index;
		internal NetworkPlayer(int index) { this.index = index; }
		public static bool operator ==(NetworkPlayer a, NetworkPlayer b) => a.index == b.index;
		public static bool operator !=(NetworkPlayer a, NetworkPlayer b) => a.index != b.index;
		public override bool Equals(object o) => o is NetworkPlayer p && p.index == index;
		public override int GetHashCode() => index;
	}

	public struct NetworkMessageInfo { }

	public class NetworkView : Behaviour
	{
		internal NetworkPlayer owner;
		public bool isMine => owner == Network.player;

		public void RPC(string name, RPCMode mode, params object[] args)
		{
			if (mode == RPCMode.Others || mode == RPCMode.OthersBuffered || (mode == RPCMode.Server && !Network.isServer)) return;
			bool found = false;
			Host.Send(gameObject, name, args, SendMessageOptions.DontRequireReceiver, m => { bool rpc = m.IsDefined(typeof(RPC), true); found |= rpc; return rpc; }, new NetworkMessageInfo());
			if (!found) Debug.LogError("RPC call failed because the function '" + name + "' does not exist in any script attached to '" + gameObject.name + "'");
		}
	}

	public static class Network
	{
		static int players;
		public static bool isServer { get; private set; }
		public static NetworkPlayer player => new NetworkPlayer(0);

		internal static void Reset() { isServer = false; players = 0; }

		public static void InitializeServer(int connections, int listenPort, bool useNat) => isServer = true;
		public static void Disconnect() => isServer = false;

		public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group) => Spawn(prefab, position, rotation, Host.spawnOwner ?? player);

		static Object Spawn(Object prefab, Vector3 position, Quaternion rotation, NetworkPlayer owner)
		{
			Object clone = Host.Clone(prefab, position, rotation, owner);
			GameObject go = clone as GameObject ?? ((Component)clone).gameObject;
			go.SendMessage("OnNetworkInstantiate", new NetworkMessageInfo(), SendMessageOptions.DontRequireReceiver);
			return clone;
		}

		public static void Destroy(GameObject gameObject) => Object.Destroy(gameObject);
		public static void RemoveRPCs(NetworkPlayer player, int group) { }

		public static void DestroyPlayerObjects(NetworkPlayer player)
		{
			foreach (NetworkView view in Object.FindObjectsOfType(typeof(NetworkView)))
				if (view.owner == player) Object.Destroy(view.gameObject);
		}

		/// <summary>For the host: another player connects; what the action network-instantiates belongs to that player.</summary>
		public static NetworkPlayer Connect(Action spawn)
		{
			var other = new NetworkPlayer(++players);
			Host.spawnOwner = other;
			try { spawn(); } finally { Host.spawnOwner = null; }
			return other;
		}

		/// <summary>For the host: that player leaves; every object hears OnPlayerDisconnected.</summary>
		public static void Leave(NetworkPlayer other)
		{
			foreach (Transform t in Object.FindObjectsOfType(typeof(Transform)))
				t.gameObject.SendMessage("OnPlayerDisconnected", other, SendMessageOptions.DontRequireReceiver);
		}
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
	}

	/// <summary>Posts the form; a coroutine that yields it resumes once the reply (or the failure) is in.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<(string text, string error)> request;

		public WWW(string url, WWWForm form) { request = Post(url, form); }

		static async Task<(string, string)> Post(string url, WWWForm form)
		{
			try
			{
				using var reply = await client.PostAsync(url, new FormUrlEncodedContent(form.fields)).ConfigureAwait(false);
				string body = await reply.Content.ReadAsStringAsync().ConfigureAwait(false);
				return reply.IsSuccessStatusCode ? (body, null) : (body, ((int)reply.StatusCode) + " " + reply.ReasonPhrase);
			}
			catch (Exception e) { return ("", e.Message); }
		}

		internal void Wait() => request.Wait();
		public bool isDone => request.IsCompleted;
		public string text => request.Result.text;
		public string error => request.Result.error;
	}
}
