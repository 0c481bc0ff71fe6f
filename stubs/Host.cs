// Stand-in for the Unity player loop, written from Unity's documented order: the part of the engine that the
// console host drives. It keeps the scene, runs frames of 0.02 s (Awake, Main, Start, Update, coroutines and
// invokes, FixedUpdate, physics, LateUpdate, OnGUI, then the frame's destroys and level load), delivers
// messages, clones objects and reports what the console shows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public const float FrameTime = 0.02f;
		internal static List<GameObject> scene = new List<GameObject>();
		internal static List<MonoBehaviour> awakeQueue = new List<MonoBehaviour>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<GameObject> spawned = new List<GameObject>();
		internal static double time;
		internal static int frame;
		internal static MonoBehaviour current;
		internal static NetworkPlayer? spawnOwner;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<string> sceneOrder = new List<string>();
		static string pendingLevel;
		static readonly Dictionary<Component, string> shown = new Dictionary<Component, string>();
		static HashSet<string> logsThisFrame = new HashSet<string>(), logsLastFrame = new HashSet<string>();

		internal class Invocation { public MonoBehaviour owner; public string method; public double next; public float rate; }

		/// <summary>Where the console's lines go ("log: ...", "level: ...", "spawn: ..." and the rest).</summary>
		public static Action<string> Output = Console.WriteLine;

		/// <summary>Forgets every scene, object and timer, as a fresh start of the player does.</summary>
		public static void Reset()
		{
			scene.Clear(); awakeQueue.Clear(); destroyQueue.Clear(); coroutines.Clear(); invokes.Clear(); spawned.Clear();
			scenes.Clear(); sceneOrder.Clear(); shown.Clear(); logsThisFrame.Clear(); logsLastFrame.Clear();
			time = 0; frame = 0; pendingLevel = null; current = null;
			Input.Reset(); GUI.Reset(); Network.Reset(); Physics.Reset(); Random.Reset();
		}

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
			sceneOrder.Add(name);
		}

		internal static string SceneName(int index) => index >= 0 && index < sceneOrder.Count ? sceneOrder[index] : null;

		internal static void RequestLevel(string name)
		{
			if (!scenes.ContainsKey(name ?? "")) { Debug.LogError("Level '" + name + "' couldn't be loaded"); return; }
			pendingLevel = name;
		}

		/// <summary>Replaces the scene's objects, but those kept with DontDestroyOnLoad, with the named scene.</summary>
		public static void LoadLevel(string name)
		{
			pendingLevel = null;
			foreach (var go in scene.ToList())
				if (!go.transform.root.gameObject.keepOnLoad) Remove(go);
			scenes[name]();
			Output("level: " + name);
			AwakePending();
		}

		/// <summary>Takes a built object out of the scene, to serve as a prefab that Instantiate clones.</summary>
		public static T Prefab<T>(T part) where T : Object
		{
			GameObject go = part as GameObject ?? (part as Component).gameObject;
			foreach (var t in go.transform.Tree()) { scene.Remove(t.gameObject); t.gameObject.isAsset = true; }
			awakeQueue.RemoveAll(b => b.gameObject.isAsset);
			return part;
		}

		static void Remove(GameObject go)
		{
			go.destroyed = true;
			foreach (var c in go.components) c.destroyed = true;
			scene.Remove(go);
		}

		public static void RunFrames(int count)
		{
			for (int i = 0; i < count; i++) RunFrame();
		}

		static void RunFrame()
		{
			frame++;
			time = frame * (double)FrameTime;
			Input.BeginFrame();
			AwakePending();
			foreach (var b in Behaviours()) if (!b.started && b.enabled) { b.started = true; Call(b, "Start"); }
			foreach (var b in Running()) Call(b, "Update");
			StepInvokes();
			StepCoroutines();
			// This stub runs exactly one FixedUpdate per frame, after Update, invokes and
			// coroutines. Unity instead runs its fixed steps ahead of Update, as many as the
			// elapsed time needs.
			foreach (var b in Running()) Call(b, "FixedUpdate");
			Physics.Step();
			foreach (var b in Running()) Call(b, "LateUpdate");
			GUI.BeginFrame();
			foreach (var b in Running()) Call(b, "OnGUI");
			GUI.EndFrame();
			EndFrame();
			var swap = logsLastFrame; logsLastFrame = logsThisFrame; logsThisFrame = swap; logsThisFrame.Clear();
		}

		/// <summary>Ends a frame's or a host command's work: destroys, a requested level, and the console's reports.</summary>
		public static void EndFrame()
		{
			foreach (var obj in destroyQueue.ToList())
			{
				if (obj.destroyed) continue;
				// Destroyed objects and components get no OnDisable or OnDestroy message in this
				// stub. Unity sends both before removing them.
				if (obj is GameObject go)
				{
					Output("destroy: " + go.name);
					foreach (var t in go.transform.Tree()) Remove(t.gameObject);
					go.transform.parent?.children.Remove(go.transform);
				}
				else if (obj is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
			}
			destroyQueue.Clear();
			coroutines.RemoveAll(c => c.done || c.owner.destroyed);
			invokes.RemoveAll(i => i.owner.destroyed);
			if (pendingLevel != null) LoadLevel(pendingLevel);
			foreach (var go in spawned.Where(g => !g.destroyed)) Output("spawn: " + go.name + " at " + go.transform.position);
			spawned.Clear();
			ReportChanges();
		}

		static IEnumerable<MonoBehaviour> Behaviours() =>
			scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.awoken).ToList();

		static IEnumerable<MonoBehaviour> Running() =>
			Behaviours().Where(b => b.started).ToList().Where(b => b.enabled && !b.destroyed && !destroyQueue.Contains(b) && !destroyQueue.Contains(b.gameObject));

		internal static void AwakePending()
		{
			while (awakeQueue.Count > 0)
			{
				var batch = awakeQueue.ToList();
				awakeQueue.Clear();
				// Awake runs for every queued script here, even one on an inactive GameObject.
				// Unity holds Awake back until the object first becomes active.
				foreach (var b in batch.Where(b => !b.awoken)) { b.awoken = true; Call(b, "Awake"); }
				// Main is the entry that UnityScript gives its scripts; Unity calls it after Awake.
				foreach (var b in batch) Call(b, "Main");
			}
		}

		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		/// <summary>A method of that name taking at most maxArgs values (a NetworkMessageInfo parameter not counted).</summary>
		internal static MethodInfo FindMethod(Type type, string name, int maxArgs)
		{
			if (methods.TryGetValue((type, name, maxArgs), out var found)) return found;
			found = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.Where(m => m.Name == name && m.DeclaringType != typeof(object))
				.OrderBy(m => m.GetParameters().Length)
				.FirstOrDefault(m => m.GetParameters().Count(p => p.ParameterType != typeof(NetworkMessageInfo)) <= Math.Max(maxArgs, 1));
			return methods[(type, name, maxArgs)] = found;
		}

		static void Call(MonoBehaviour b, string name)
		{
			var method = FindMethod(b.GetType(), name, 0);
			if (method is null || method.GetParameters().Length > 0) return;
			var result = Invoke(b, method, new object[0]);
			if (result is IEnumerator routine) StartCoroutine(b, routine, null);
		}

		/// <summary>Calls a script's method; an exception is logged and the frame goes on, as in Unity.</summary>
		internal static object Invoke(MonoBehaviour b, MethodInfo method, object[] args)
		{
			var before = current;
			current = b;
			try { return method.Invoke(b, args); }
			catch (TargetInvocationException e) { LogError(e.InnerException); return null; }
			finally { current = before; }
		}

		static void LogError(Exception e) => Debug.LogError(e.GetType().Name + ": " + e.Message + " at " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());

		internal static void Log(string line)
		{
			// A line already printed this frame or the frame before prints nothing, so a message
			// logged every frame shows only once. Unity writes an entry for each Debug.Log call.
			if (logsThisFrame.Add(line) && !logsLastFrame.Contains(line)) Output("log: " + line);
		}

		/// <summary>Calls the named method on every script of the object, converting the value to its parameter type.</summary>
		internal static void Send(GameObject go, string name, object[] args, SendMessageOptions options, Func<MethodInfo, bool> filter = null, object extra = null)
		{
			bool received = false;
			foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
			{
				var method = FindMethod(b.GetType(), name, args.Length);
				if (method is null || (filter != null && !filter(method))) continue;
				received = true;
				var parameters = method.GetParameters();
				var values = new List<object>();
				int next = 0;
				foreach (var p in parameters)
				{
					if (p.ParameterType == typeof(NetworkMessageInfo)) { values.Add(extra ?? new NetworkMessageInfo()); continue; }
					if (next >= args.Length) { values = null; break; }
					values.Add(Convert(args[next++], p.ParameterType));
				}
				if (values is null)
				{
					Debug.LogError("Failed to call function " + name + " of class " + b.GetType().Name + ": it needs a value that was not given");
					continue;
				}
				var result = Invoke(b, method, values.ToArray());
				if (result is IEnumerator routine) StartCoroutine(b, routine, null);
			}
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		static object Convert(object value, Type type)
		{
			if (value is null || type.IsInstanceOfType(value)) return value;
			if (value is IConvertible && (type.IsPrimitive || type.IsEnum)) return System.Convert.ChangeType(value, type.IsEnum ? Enum.GetUnderlyingType(type) : type);
			return value;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			var c = new Coroutine { owner = owner, name = name, startFrame = frame };
			c.routines.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void StepCoroutines()
		{
			foreach (var c in coroutines.ToList())
				if (!c.done && !c.owner.destroyed && c.owner.gameObject.activeInHierarchy && c.startFrame != frame && time >= c.resumeAt - 1e-6)
					Step(c);
			coroutines.RemoveAll(c => c.done);
		}

		static void Step(Coroutine c)
		{
			var before = current;
			current = c.owner;
			try
			{
				while (true)
				{
					var routine = c.routines.Peek();
					if (!routine.MoveNext())
					{
						c.routines.Pop();
						if (c.routines.Count == 0) { c.done = true; return; }
						continue;
					}
					switch (routine.Current)
					{
						case WaitForSeconds wait: c.resumeAt = time + wait.seconds; return;
						// Yielding a WWW blocks the whole frame until the reply or the failure is
						// in, and the coroutine then resumes the next frame. Unity keeps running
						// frames while the download goes on.
						case WWW www: www.Wait(); c.resumeAt = 0; return;
						case IEnumerator nested: c.routines.Push(nested); continue;
						default: c.resumeAt = 0; return;
					}
				}
			}
			catch (Exception e) { c.done = true; LogError(e); }
			finally { current = before; }
		}

		static void StepInvokes()
		{
			foreach (var i in invokes.ToList())
			{
				if (i.owner.destroyed || time < i.next - 1e-6) continue;
				i.next += i.rate;
				var method = FindMethod(i.owner.GetType(), i.method, 0);
				if (method != null) Invoke(i.owner, method, new object[0]);
			}
		}

		/// <summary>Clones the GameObject tree of the original: fields that point into the tree point at the copies.</summary>
		internal static Object Clone(Object original, Vector3 position, Quaternion rotation, NetworkPlayer owner)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(source, null, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (var c in map.Values.OfType<Component>().Where(c => c is not Transform)) Remap(c, map);
			foreach (var view in copy.transform.Tree().Select(t => t.gameObject.networkView).Where(v => v)) view.owner = owner;
			spawned.Add(copy);
			AwakePending();
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeSelf = source.activeSelf };
			map[source] = go;
			map[source.transform] = go.transform;
			if (parent != null) { go.transform.parent = parent; go.transform.localPosition = source.transform.localPosition; go.transform.localRotation = source.transform.localRotation; }
			go.transform.localScale = source.transform.localScale;
			foreach (var c in source.components.Where(c => c is not Transform && !c.destroyed))
			{
				// For a script, Copy uses MemberwiseClone, so every field is copied, private and
				// unserialized ones included. Unity's Instantiate copies only serialized fields.
				var copy = c.Copy();
				go.Attach(copy);
				map[c] = copy;
				if (copy is MonoBehaviour b) { b.awoken = b.started = false; awakeQueue.Add(b); }
			}
			foreach (var child in source.transform.children) CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			// Only fields holding a single object reference are remapped, so an array or list of
			// objects in the copy still points at the original's. Unity remaps references inside
			// serialized arrays and lists too.
			for (var type = c.GetType(); type != typeof(Component); type = type.BaseType)
				foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (field.GetValue(c) is Object target && map.TryGetValue(target, out var copy)) field.SetValue(c, copy);
		}

		/// <summary>Prints what changed since the last report: texts, clips, GUITextures shown or hidden.</summary>
		static void ReportChanges()
		{
			foreach (var c in scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList())
			{
				string state = c switch
				{
					GUIText t => "text: " + Path(c) + ": " + t.text,
					TextMesh m => "text: " + Path(c) + ": " + m.text + (c.renderer && !string.IsNullOrEmpty(m.text) ? " " + c.renderer.material.color : ""),
					GUITexture g => (g.enabled ? "shown: " : "hidden: ") + Path(c),
					Animation a => "anim: " + Path(c) + " " + a.playing,
					_ => null
				};
				if (state is null) continue;
				state = state.Replace("\n", "\\n");
				string before = shown.TryGetValue(c, out var s) ? s : c switch
				{
					GUIText or TextMesh => "text: " + Path(c) + ": ",
					GUITexture => "hidden: " + Path(c),
					_ => "anim: " + Path(c) + " "
				};
				if (state != before) Output(state);
				shown[c] = state;
			}
		}

		internal static string Path(Component c) => c.transform.parent is null ? c.name : Path(c.transform.parent) + "/" + c.name;
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
