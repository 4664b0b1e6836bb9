// Stand-in for the Unity engine's services, written for this project: the log, the platform
// (a desktop Linux player; OpenURL and Quit are written to the log), the screen, input as the host
// gives it, PlayerPrefs kept in a file, Resources holding what the host registered, and audio,
// camera, 2D physics, animation and particle components that keep the state the game sets and
// reads (no sound, no picture, no physics solver).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Debug
	{
		static void Write(string kind, object message)
		{
			string line = kind + (message == null ? "Null" : message.ToString());
			EngineHost.log.Add(line);
			if (kind == "Error: " || kind == "Exception: ")
				EngineHost.errors.Add(line);
			if (EngineHost.logWriter != null)
				EngineHost.logWriter.WriteLine("[log] " + line);
		}

		public static void Log(object message)
		{
			Write("", message);
		}

		public static void LogFormat(string format, params object[] args)
		{
			Write("", string.Format(format, args));
		}

		public static void LogWarning(object message)
		{
			Write("Warning: ", message);
		}

		public static void LogError(object message)
		{
			Write("Error: ", message);
		}

		public static void LogException(Exception exception)
		{
			Write("Exception: ", exception);
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		WP8Player = 20
	}

	public static class Application
	{
		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.LinuxPlayer; }
		}

		public static int targetFrameRate = -1;

		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL: " + url);
		}

		public static void Quit()
		{
			Debug.Log("Application.Quit");
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		public static int sleepTimeout = -2;
		public static Resolution currentResolution = new Resolution { width = 600, height = 1000, refreshRate = 60 };

		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
		{
			// This takes effect at once here; Unity applies a new resolution when the current
			// frame finishes.
			currentResolution = new Resolution { width = width, height = height, refreshRate = preferredRefreshRate };
		}
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			// This is a fixed string here, where Unity gives an identifier for the device.
			get { return "stand-in-device"; }
		}
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27,
		T = 116,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		LeftControl = 306,
		Mouse0 = 323
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> pressedNextFrame = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		internal static Vector3 accelerationValue;
		internal static bool pointerHeld;
		internal static Vector2 pointerPosition;

		internal static void BeginFrame()
		{
			pressed.Clear();
			pressed.UnionWith(pressedNextFrame);
			pressedNextFrame.Clear();
		}

		internal static void EndFrame()
		{
			pressed.Clear();
		}

		public static bool GetKey(KeyCode key)
		{
			return held.Contains(key) || pressed.Contains(key) || key == KeyCode.Mouse0 && pointerHeld;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return pressed.Contains(key);
		}

		public static Vector3 acceleration
		{
			get { return accelerationValue; }
		}

		public static Vector3 mousePosition
		{
			get { return pointerPosition; }
		}

		public static Touch[] touches
		{
			// A held pointer shows as one touch with only its position set; Unity reports no
			// touches for a desktop mouse.
			get { return pointerHeld ? new[] { new Touch { position = pointerPosition } } : new Touch[0]; }
		}

		public static int touchCount
		{
			get { return touches.Length; }
		}

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}
	}

	/// <summary>Kept in a file named playerprefs.txt in the folder that the PLAYERPREFS_DIR
	/// environment variable names, or in the current folder.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, int> values;

		static string FilePath
		{
			get { return Path.Combine(Environment.GetEnvironmentVariable("PLAYERPREFS_DIR") ?? ".", "playerprefs.txt"); }
		}

		static Dictionary<string, int> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, int>();
					if (File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int tab = line.LastIndexOf('\t');
							if (tab > 0)
								values[line.Substring(0, tab)] = int.Parse(line.Substring(tab + 1));
						}
				}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return Values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			// The value stays in memory until Save; Unity also writes prefs when the application
			// quits, which Quit here does not.
			Values[key] = value;
		}

		public static void DeleteAll()
		{
			Values.Clear();
		}

		public static void Save()
		{
			string folder = Path.GetDirectoryName(Path.GetFullPath(FilePath));
			Directory.CreateDirectory(folder);
			File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value));
		}
	}

	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object
		{
			Object asset;
			return assets.TryGetValue(path, out asset) ? asset as T : null;
		}

		/// <summary>The request is done at the end of the frame.</summary>
		public static ResourceRequest LoadAsync<T>(string path) where T : Object
		{
			var request = new ResourceRequest();
			Engine.endOfFrame.Add(() =>
			{
				request.asset = Load<T>(path);
				request.isDone = true;
			});
			return request;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			var operation = new AsyncOperation();
			Engine.endOfFrame.Add(() => operation.isDone = true);
			return operation;
		}
	}

	public sealed class AudioClip : Object
	{
		public float length { get; private set; }

		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		public bool UnloadAudioData()
		{
			return true;
		}
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	/// <summary>No sound is made: the source keeps its clip, volume and whether it plays.</summary>
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public bool playOnAwake = true;
		bool playing;
		float startTime;

		public bool isPlaying
		{
			get { return playing && clip != null && (loop || Time.time - startTime < clip.length); }
		}

		public void Play()
		{
			playing = true;
			startTime = Time.time;
		}

		public void PlayDelayed(float delay)
		{
			playing = true;
			startTime = Time.time + delay;
		}

		public void Stop()
		{
			playing = false;
		}

		public void Pause()
		{
			// This is the same as Stop here and keeps nothing of the playback position, while
			// Unity's Pause keeps it for UnPause.
			playing = false;
		}
	}

	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public Matrix4x4 projectionMatrix = Matrix4x4.identity;

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			// Returns the point unchanged; Unity maps it through the camera's projection and
			// position.
			return position;
		}
	}

	/// <summary>A box the size of the object's rect (a unit box without one).</summary>
	public class Collider2D : Behaviour
	{
		public bool OverlapPoint(Vector2 point)
		{
			RectTransform rect = transform as RectTransform;
			Vector2 local = transform.InverseTransformPoint(point);
			return rect != null ? rect.rect.Contains(local) : Mathf.Abs(local.x) <= 0.5f && Mathf.Abs(local.y) <= 0.5f;
		}
	}

	public class Collision2D
	{
		public GameObject gameObject { get; internal set; }
	}

	/// <summary>No simulation: a force changes the velocity at once (an impulse).</summary>
	public sealed class Rigidbody2D : Component
	{
		public bool isKinematic;
		public float mass = 1f;
		public Vector2 velocity;

		public void AddForce(Vector2 force)
		{
			if (!isKinematic)
				velocity += force / mass;
		}
	}

	public class Joint2D : Behaviour
	{
		public Rigidbody2D connectedBody;
	}

	public class AnchoredJoint2D : Joint2D
	{
		public Vector2 anchor;
	}

	public sealed class SpringJoint2D : AnchoredJoint2D
	{
		public bool autoConfigureDistance = true;
		public float distance = 1f;
		public float dampingRatio;
		public float frequency;
	}

	public sealed class Animation : Behaviour
	{
		public bool isPlaying { get; private set; }

		public bool Play()
		{
			isPlaying = true;
			return true;
		}
	}

	public sealed class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public sealed class GUIText : Behaviour
	{
		public string text = "";
	}
}
