// Stand-in for Unity's built-in components and statics (Camera, Animation, AudioSource, GUIText, GUITexture,
// TextMesh, Renderer, ParticleSystem, Debug, Time, Screen, Application). They keep their state so that the
// console can show it; art is a blank placeholder with just a name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

	public class Texture : Object
	{
		public int width = 32, height = 32;
		public Texture(string name) { this.name = name; }
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Material(string name) { this.name = name; }
		internal Material Clone() => (Material)MemberwiseClone();
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material instance;
		/// <summary>As in Unity, each renderer gets its own copy of the material it was given.</summary>
		public Material material { get => instance ??= new Material("Default"); set => instance = value?.Clone(); }
		internal override Component Copy() { var r = (Renderer)base.Copy(); r.instance = instance?.Clone(); return r; }
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, ClampForever = 8 }

	public class AnimationState
	{
		public WrapMode wrapMode;
		public int layer;
		public bool enabled;
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		/// <summary>The clip most recently played, cross-faded or blended in.</summary>
		public string playing { get; private set; }

		public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : states[name] = new AnimationState();
		public void Play(string name) { this[name].enabled = true; playing = name; }
		/// <summary>
		/// Here CrossFade and Blend switch at once and ignore fade length and weight, where Unity
		/// fades over fadeLength.
		/// </summary>
		public void CrossFade(string name, float fadeLength) => Play(name);
		public void Blend(string name, float targetWeight, float fadeLength) => Play(name);
		/// <summary>
		/// Empty in this stub, while Unity's Rewind sets the named state's time back to the start.
		/// </summary>
		public void Rewind(string name) { }
		public void Stop(string name)
		{
			this[name].enabled = false;
			if (playing == name) playing = null;
		}
		internal override Component Copy()
		{
			var a = (Animation)base.Copy();
			a.states = new Dictionary<string, AnimationState>();
			return a;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float pitch = 1;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop, unlike Unity, where it turns false once the clip
		/// finishes.
		/// </summary>
		public void Play() { isPlaying = clip; Played(clip); }
		public void Stop() => isPlaying = false;
		public void PlayOneShot(AudioClip clip) => Played(clip);
		void Played(AudioClip played)
		{
			if (played) Host.Output("sound: " + Host.Path(this) + " " + played.name + (loop && played == clip ? " (loop)" : ""));
		}
	}

	public class AudioListener : Behaviour { }
	public class GUIText : Behaviour { public string text = ""; }
	public class GUITexture : Behaviour { }
	public class TextMesh : Component { public string text = ""; }

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		/// <summary>The first enabled camera tagged "MainCamera".</summary>
		public static Camera main => (Camera)Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");

		public Ray ScreenPointToRay(Vector3 position)
		{
			float tan = (float)Math.Tan(fieldOfView * Math.PI / 360);
			float aspect = (float)Screen.width / Screen.height;
			var local = new Vector3((2 * position.x / Screen.width - 1) * tan * aspect, (2 * position.y / Screen.height - 1) * tan, 1);
			return new Ray(transform.position, transform.rotation * local);
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Host.Log(message?.ToString() ?? "Null");
		public static void LogError(object message) => Host.Log("error: " + message);
	}

	public static class Time
	{
		public static float deltaTime => Host.FrameTime;
		public static float time => (float)Host.time;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1024 by 768 in this stub, where Unity reports the real screen or window size.
		/// </summary>
		public static int width => 1024;
		public static int height => 768;
		public static bool showCursor { get; set; } = true;
		public static bool lockCursor { get; set; }
	}

	public static class Application
	{
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>The load happens at the end of the frame, as in Unity.</summary>
		public static void LoadLevel(string name) => Host.RequestLevel(name);
		public static void LoadLevel(int index) => Host.RequestLevel(Host.SceneName(index));
	}
}
