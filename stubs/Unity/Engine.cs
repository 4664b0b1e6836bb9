// Stand-in for the Unity engine's player loop, written for this project: messages found by name
// (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy, never Reset),
// activation, end-of-frame destruction, Invoke, coroutines and scene loading. EngineHost is the
// small public host class with which the example and the tests run frames and give input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();

		/// <summary>Everything written to the log (Debug.Log and friends), in order.</summary>
		public static readonly List<string> log = new List<string>();

		/// <summary>Errors and exceptions logged, which a caught message or event throws.</summary>
		public static readonly List<string> errors = new List<string>();

		/// <summary>Where log lines are echoed; null keeps them only in the list.</summary>
		public static System.IO.TextWriter logWriter = Console.Out;

		/// <summary>Builds objects as a loaded scene or prefab holds them: their Awake and OnEnable
		/// run after the whole build, for the objects then active in the scene.</summary>
		public static void Build(Action build)
		{
			Engine.deferring++;
			try
			{
				build();
			}
			finally
			{
				Engine.deferring--;
			}
			if (Engine.deferring == 0)
				Engine.AwakeScene();
		}

		/// <summary>Registers the builder of the scene with this build index.</summary>
		public static void RegisterScene(int index, Action build)
		{
			scenes[index] = build;
		}

		/// <summary>Loads a registered scene at once, as the player does with the first scene.</summary>
		public static void LoadScene(int index)
		{
			foreach (Transform root in Engine.roots.ToArray())
				if (!root.go.persistent && !root.go.asset)
					Engine.DestroyNow(root.go);
			Build(scenes[index]);
		}

		/// <summary>Makes an object a prefab or asset that Resources.Load finds under this path; a
		/// GameObject leaves the scene and runs no messages.</summary>
		public static void AddResource(string path, Object asset)
		{
			GameObject go = asset as GameObject;
			if (go != null && !go.asset)
			{
				bool wasActive = go.activeInHierarchy;
				go.asset = true;
				if (wasActive)
					Engine.ActivationChanged(go, false);
			}
			Resources.assets[path] = asset;
		}

		public static void Frame(float deltaTime)
		{
			Engine.Frame(deltaTime);
		}

		/// <summary>Runs frames of the given length until the given time has passed.</summary>
		public static void Run(float seconds, float deltaTime = 1f / 30f)
		{
			for (float t = 0f; t < seconds - 0.0001f; t += deltaTime)
				Engine.Frame(deltaTime);
		}

		public static void PointerDown(Vector2 screenPosition)
		{
			EventSystems.EventSystem.PointerDown(screenPosition);
		}

		public static void PointerMove(Vector2 screenPosition)
		{
			EventSystems.EventSystem.PointerMove(screenPosition);
		}

		public static void PointerUp(Vector2 screenPosition)
		{
			EventSystems.EventSystem.PointerUp(screenPosition);
		}

		/// <summary>The centre of an object's rect on the screen.</summary>
		public static Vector2 ScreenPoint(GameObject go)
		{
			RectTransform rect = go.transform as RectTransform;
			return go.transform.TransformPoint(rect != null ? (Vector3)rect.rect.center : Vector3.zero);
		}

		/// <summary>Presses and releases the pointer on the centre of the object.</summary>
		public static void Tap(GameObject go)
		{
			Vector2 point = ScreenPoint(go);
			PointerDown(point);
			PointerUp(point);
		}

		/// <summary>Presses on one point, moves in steps (a frame each) to another and releases.</summary>
		public static void Drag(Vector2 from, Vector2 to, int steps = 5)
		{
			PointerDown(from);
			for (int i = 1; i <= steps; i++)
			{
				PointerMove(Vector2.Lerp(from, to, i / (float)steps));
				Engine.Frame(1f / 30f);
			}
			PointerUp(to);
		}

		/// <summary>The key reads as pressed (GetKeyDown) during the next frame.</summary>
		public static void KeyDown(KeyCode key)
		{
			Input.pressedNextFrame.Add(key);
		}

		public static void SetKey(KeyCode key, bool held)
		{
			if (held)
				Input.held.Add(key);
			else
				Input.held.Remove(key);
		}

		public static void SetAcceleration(Vector3 acceleration)
		{
			Input.accelerationValue = acceleration;
		}

		/// <summary>Sends OnApplicationPause to every active component, as the player does when the
		/// app loses or regains the screen.</summary>
		public static void ApplicationPause(bool paused)
		{
			foreach (MonoBehaviour mb in Engine.ActiveBehaviours())
				Engine.Send(mb, "OnApplicationPause", paused);
		}

		/// <summary>Sends a 2D physics message (OnTriggerEnter2D, OnCollisionEnter2D) to the
		/// components of an object, as the physics engine does when two colliders meet. An object
		/// without an enabled Collider2D gets none.</summary>
		public static void SendPhysicsMessage(GameObject go, string message, object argument)
		{
			Collider2D collider = go.GetComponent<Collider2D>();
			if (collider == null || !collider.isActiveAndEnabled)
				return;
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
				if (mb.isActiveAndEnabled)
					Engine.Send(mb, message, argument);
		}

		/// <summary>Makes two objects' colliders collide: each gets OnCollisionEnter2D with the other.</summary>
		public static void Collide(GameObject a, GameObject b)
		{
			SendPhysicsMessage(a, "OnCollisionEnter2D", new Collision2D { gameObject = b });
			SendPhysicsMessage(b, "OnCollisionEnter2D", new Collision2D { gameObject = a });
		}
	}

	internal static class Engine
	{
		internal static readonly List<Transform> roots = new List<Transform>();
		internal static int deferring;
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Action> endOfFrame = new List<Action>();

		class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float time;
		}

		internal static void Walk(Transform t, Func<Transform, bool> enter, Action<Transform> visit)
		{
			if (!enter(t))
				return;
			visit(t);
			foreach (Transform child in t.children.ToArray())
				Walk(child, enter, visit);
		}

		internal static List<MonoBehaviour> ActiveBehaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (Transform root in roots.ToArray())
				Walk(root, t => t.go.activeInHierarchy, t =>
				{
					foreach (Component c in t.go.components)
						if (c is MonoBehaviour && ((MonoBehaviour)c).enabled && !c.destroyed)
							list.Add((MonoBehaviour)c);
				});
			return list;
		}

		static MethodInfo Message(Type type, string name)
		{
			Dictionary<string, MethodInfo> found;
			if (!messages.TryGetValue(type, out found))
				messages[type] = found = new Dictionary<string, MethodInfo>();
			MethodInfo method;
			if (!found.TryGetValue(name, out method))
			{
				for (Type t = type; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
				found[name] = method;
			}
			return method;
		}

		/// <summary>Calls a message if the class has it; an exception is logged, as Unity does.</summary>
		internal static void Send(Component c, string name, object argument = null)
		{
			if (!(c is MonoBehaviour))
				return;
			MethodInfo method = Message(c.GetType(), name);
			if (method == null)
				return;
			try
			{
				method.Invoke(c, method.GetParameters().Length == 1 ? new[] { argument } : null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		/// <summary>Awake (once) and OnEnable for a component whose object is active in the scene.</summary>
		internal static void Activate(Component c)
		{
			if (deferring > 0 || c.destroyed || !c.go.activeInHierarchy)
				return;
			if (!c.awoken)
			{
				c.awoken = true;
				Send(c, "Awake");
			}
			Behaviour b = c as Behaviour;
			if (b != null && b.enabled && !c.enableCalled && !c.destroyed && c.go.activeInHierarchy)
			{
				c.enableCalled = true;
				Send(c, "OnEnable");
			}
		}

		static void Deactivate(Component c)
		{
			if (c.enableCalled)
			{
				c.enableCalled = false;
				Send(c, "OnDisable");
			}
		}

		internal static void AwakeScene()
		{
			foreach (Transform root in roots.ToArray())
				if (root.go.activeInHierarchy)
					ActivationChanged(root.go, true);
		}

		internal static void ActivationChanged(GameObject go, bool nowActive)
		{
			if (deferring > 0)
				return;
			var list = new List<Component>();
			Walk(go.transform, t => t == go.transform || (nowActive ? t.go.activeInHierarchy : t.go.activeSelfFlag), t => list.AddRange(t.go.components));
			foreach (Component c in list)
			{
				if (nowActive)
					Activate(c);
				else
				{
					Deactivate(c);
					if (c is MonoBehaviour)
						StopCoroutines((MonoBehaviour)c);
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.enabled)
				Activate(b);
			else
				Deactivate(b);
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if (!obj)
				return;
			GameObject go = obj as GameObject;
			if (go != null && delay <= 0f)
				go.destroyPending = true;
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj)
				return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = (Component)obj;
				Deactivate(c);
				if (c.awoken)
					Send(c, "OnDestroy");
				c.destroyed = true;
				c.go.components.Remove(c);
				StopOwned(c);
				return;
			}
			var all = new List<Transform>();
			Walk(go.transform, t => true, t => all.Add(t));
			foreach (Transform t in all)
				foreach (Component c in t.go.components.ToArray())
					Deactivate(c);
			foreach (Transform t in all)
				foreach (Component c in t.go.components.ToArray())
					if (c.awoken)
						Send(c, "OnDestroy");
			go.transform.Siblings.Remove(go.transform);
			foreach (Transform t in all)
			{
				t.go.destroyed = true;
				foreach (Component c in t.go.components)
				{
					c.destroyed = true;
					StopOwned(c);
				}
			}
		}

		static void StopOwned(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null)
				return;
			StopCoroutines(mb);
			invokes.RemoveAll(i => i.owner == (object)mb);
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
		{
			invokes.Add(new Invocation { owner = owner, method = method, time = Time.time + delay });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => i.owner == (object)owner && i.method == method);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner };
			c.stack.Push(routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in coroutines)
				if (c.owner == (object)owner)
					c.done = true;
		}

		static void Advance(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					c.done = true;
					return;
				}
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0)
						c.done = true;
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator)
				{
					c.stack.Push((IEnumerator)current);
					continue;
				}
				c.waitFor = current;
				c.frame = Time.frameCount;
				WaitForSeconds seconds = current as WaitForSeconds;
				c.resumeAt = seconds != null ? Time.time + seconds.seconds : 0f;
				return;
			}
		}

		static void StepCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done)
					continue;
				object wait = c.waitFor;
				bool ready;
				if (wait is WaitForEndOfFrame)
					ready = endOfFrame;
				else if (endOfFrame)
					ready = false;
				else if (wait is WaitForSeconds)
					ready = Time.time >= c.resumeAt - 0.00001f;
				else if (wait is Coroutine)
					ready = ((Coroutine)wait).done;
				else if (wait is AsyncOperation)
					ready = ((AsyncOperation)wait).isDone;
				else
					ready = c.frame < Time.frameCount;
				if (ready)
					Advance(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void Frame(float deltaTime)
		{
			Time.frameCount++;
			Time.deltaTime = deltaTime;
			Time.fixedDeltaTime = deltaTime;
			Time.time += deltaTime;
			Time.realtimeSinceStartup += deltaTime;
			Input.BeginFrame();

			foreach (MonoBehaviour mb in ActiveBehaviours())
				if (!mb.started && mb.isActiveAndEnabled && !mb.destroyed)
				{
					mb.started = true;
					Send(mb, "Start");
				}
			foreach (string message in new[] { "FixedUpdate", "Update" })
				foreach (MonoBehaviour mb in ActiveBehaviours())
					if (mb.started && mb.isActiveAndEnabled && !mb.destroyed)
						Send(mb, message);
			StepCoroutines(false);
			foreach (Invocation i in invokes.Where(i => i.time <= Time.time + 0.00001f).ToArray())
			{
				if (!invokes.Remove(i) || !i.owner)
					continue;
				MethodInfo method = null;
				for (Type t = i.owner.GetType(); method == null && t != null; t = t.BaseType)
					method = t.GetMethod(i.method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				try
				{
					method.Invoke(i.owner, null);
				}
				catch (TargetInvocationException e)
				{
					Debug.LogException(e.InnerException);
				}
			}
			foreach (MonoBehaviour mb in ActiveBehaviours())
				if (mb.started && mb.isActiveAndEnabled && !mb.destroyed)
					Send(mb, "LateUpdate");
			StepCoroutines(true);
			foreach (Action action in endOfFrame.ToArray())
			{
				endOfFrame.Remove(action);
				action();
			}
			foreach (var entry in destroyQueue.ToArray())
				if (entry.Value <= Time.time + 0.00001f)
				{
					destroyQueue.Remove(entry);
					DestroyNow(entry.Key);
				}
			Input.EndFrame();
		}

		/// <summary>Unity's Instantiate: a deep copy of the object's hierarchy, its components and
		/// serialized fields, references inside the copy pointing at the copies.</summary>
		internal static Object Clone(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy;
			deferring++;
			try
			{
				copy = CloneHierarchy(source.transform, null, map).go;
				foreach (var pair in map.ToArray())
					if (pair.Key is Component && !(pair.Key is Transform))
						Serializer.CopyFields(pair.Key, pair.Value, map);
			}
			finally
			{
				deferring--;
			}
			copy.name = source.name + "(Clone)";
			if (deferring == 0 && copy.activeInHierarchy)
				ActivationChanged(copy, true);
			return (Object)map[original];
		}

		static Transform CloneHierarchy(Transform source, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(source.go.name, source is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			go.activeSelfFlag = source.go.activeSelfFlag;
			map[source.go] = go;
			Transform t = go.transform;
			map[source] = t;
			if (parent != null)
				t.SetParent(parent, false);
			t.localPosition = source.localPosition;
			t.localRotation = source.localRotation;
			t.localScale = source.localScale;
			if (source is RectTransform)
			{
				((RectTransform)t).sizeDelta = ((RectTransform)source).sizeDelta;
				((RectTransform)t).pivot = ((RectTransform)source).pivot;
			}
			foreach (Component c in source.go.components)
				if (!(c is Transform))
				{
					Component clone = (Component)Activator.CreateInstance(c.GetType(), true);
					clone.go = go;
					go.components.Add(clone);
					map[c] = clone;
				}
			foreach (Transform child in source.children)
				CloneHierarchy(child, t, map);
			return t;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;
		internal int frame;
		internal float resumeAt;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>The scene is built at the end of the frame: the objects not kept with
		/// DontDestroyOnLoad go, the new ones wake.</summary>
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
		{
			var operation = new AsyncOperation();
			Engine.endOfFrame.Add(() =>
			{
				EngineHost.LoadScene(sceneBuildIndex);
				operation.isDone = true;
			});
			return operation;
		}
	}
}
