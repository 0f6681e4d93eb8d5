// Stand-in for the Unity engine (UnityEngine): the player loop that the host runs (messages by name,
// coroutines, scenes, cloning and destruction), with Time, Application, Debug and Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>The host's side of the engine: scenes, frames, assets and what the game prints.</summary>
	public static class Engine
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static readonly List<Object> destroyLater = new List<Object>();
		static List<GameObject> building;
		static string levelToLoad;

		/// <summary>Where scene loads, sounds, opened pages, screenshots, Quit and logged messages go.</summary>
		public static Action<string> Output = Console.WriteLine;
		/// <summary>Set by Application.Quit: the host ends its loop.</summary>
		public static bool quit;
		/// <summary>The names of the clips played, in order, for the host to hear.</summary>
		public static readonly List<string> Played = new List<string>();

		public static void RegisterScene(string name, Action build) => scenes.Add((name, build));

		/// <summary>A clip starts: it is recorded, and printed unless the listener's volume is 0.</summary>
		internal static void Sound(string clip)
		{
			Played.Add(clip);
			if (AudioListener.volume > 0)
				Output("sound " + clip);
		}

		/// <summary>The text screen that the last frame drew.</summary>
		public static string ScreenText => GUI.screen;
		/// <summary>The next frame's first button whose text holds this text answers true.</summary>
		public static void Click(string buttonText) => GUI.click = buttonText;
		/// <summary>In the next frame, the text field after the label with this text gets the text.</summary>
		public static void Type(string label, string text) => GUI.typing = (label, text);

		/// <summary>Creates objects without messages (a scene, or assets); Awake and the rest follow when it ends.</summary>
		public static void Build(Action build)
		{
			List<GameObject> outer = building;
			building = new List<GameObject>();
			try { build(); }
			finally
			{
				List<GameObject> made = building;
				building = outer;
				foreach (GameObject go in made.Where(g => !g.asset))
					Wake(go);
			}
		}

		/// <summary>Takes an object and everything below it out of the scene: a prefab, only ever cloned.</summary>
		public static T Asset<T>(T go) where T : Object
		{
			if (go is GameObject g)
				foreach (GameObject d in g.Tree())
				{
					d.asset = true;
					objects.Remove(d);
				}
			return go;
		}

		/// <summary>Loads a registered scene now (the host's first scene).</summary>
		public static void LoadLevel(string name)
		{
			levelToLoad = name;
			LoadPending();
		}

		internal static void RequestLoad(string name) => levelToLoad = name;

		/// <summary>Forgets every object, scene and setting: a fresh start.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToList())
				Remove(go);
			objects.Clear();
			coroutines.Clear();
			scenes.Clear();
			destroyLater.Clear();
			Played.Clear();
			levelToLoad = null;
			quit = false;
			Time.Reset();
			Input.Reset();
			GUI.Reset();
			Resources.assets.Clear();
			Physics.Reset();
			Random.Reset();
			AudioListener.volume = 1;
			Application.loadedLevelName = string.Empty;
		}

		internal static IEnumerable<GameObject> Live() => objects.Where(g => !g.destroyed);

		internal static void Created(GameObject go)
		{
			go.awake = building == null;
			objects.Add(go);
			building?.Add(go);
		}

		internal static Component Attach(GameObject go, Component c)
		{
			c.owner = go;
			go.components.Add(c);
			return c;
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			foreach (RequireComponent need in type.GetCustomAttributes<RequireComponent>(true))
				if (!go.GetComponent(need.type))
					AddComponent(go, need.type);
			Component c = Attach(go, (Component)Activator.CreateInstance(type));
			if (go.awake && go.isActive && building == null)
				WakeComponent(c);
			return c;
		}

		static void Wake(GameObject go)
		{
			if (!go.isActive || go.awake || go.destroyed)
				return;
			go.awake = true;
			foreach (Component c in go.components.ToList())
				WakeComponent(c);
		}

		static void WakeComponent(Component c)
		{
			if (!(c is MonoBehaviour mb) || mb.awake)
				return;
			mb.awake = true;
			Send(mb, "Awake", null, true);
			Send(mb, "Main", null, true);
			if (mb.isEnabled)
				Send(mb, "OnEnable");
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.isActive == value)
				return;
			go.isActive = value;
			// Deactivating sends no OnDisable in this stub, unlike Unity, which calls OnDisable on
			// each enabled script; here only the object's coroutines are dropped.
			if (!value)
				coroutines.RemoveAll(c => c.owner.owner == go);
			else if (!go.awake)
			{
				if (building == null && !go.asset)
					Wake(go);
			}
			else
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
					if (mb.isEnabled)
						Send(mb, "OnEnable");
		}

		/// <summary>
		/// No OnDestroy is sent here, unlike Unity, which calls OnDestroy on the scripts of a
		/// destroyed object.
		/// </summary>
		internal static void DestroyNow(Object obj)
		{
			if (!obj)
				return;
			if (obj is GameObject go)
			{
				go.transform.parent = null;
				foreach (GameObject g in go.Tree().ToList())
					Remove(g);
			}
			else if (obj is Component c && !(c is Transform))
			{
				c.owner.components.Remove(c);
				c.destroyed = true;
			}
			else
				obj.destroyed = true;
		}

		static void Remove(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components)
				c.destroyed = true;
			objects.Remove(go);
		}

		#region messages

		static MethodInfo Method(Type type, string name)
		{
			if (!methods.TryGetValue((type, name), out MethodInfo m))
			{
				for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				methods[(type, name)] = m;
			}
			return m;
		}

		/// <summary>Calls a message by name; one that returns IEnumerator runs as a coroutine. An exception is logged.</summary>
		internal static void Send(MonoBehaviour mb, string name, object arg = null, bool evenDisabled = false)
		{
			if (!mb || !(evenDisabled || mb.isEnabled))
				return;
			MethodInfo m = Method(mb.GetType(), name);
			if (m == null)
				return;
			try
			{
				object result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (result is IEnumerator routine)
					StartCoroutine(mb, routine);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException, mb.GetType().Name + "." + name);
			}
		}

		internal static void SendMessage(GameObject go, string name, object arg)
		{
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
				Send(mb, name, arg, true);
		}

		static void LogException(Exception e, string where)
		{
			string at = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
			Output("exception in " + where + ": " + e.GetType().Name + ": " + e.Message + (at != null ? " " + at : string.Empty));
		}

		/// <summary>Sends a loop message to every started, enabled script on every active scene object.</summary>
		static void Broadcast(string name, object arg = null)
		{
			foreach (GameObject go in objects.ToArray())
				if (go.isActive && !go.destroyed)
					foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().Where(m => m.started).ToArray())
					{
						if (name == "OnGUI")
							GUI.BeginCall();
						Send(mb, name, arg);
					}
		}

		/// <summary>The pointer's messages (OnMouseEnter, OnMouseExit, OnMouseDown) go to an active object by name.</summary>
		public static bool Mouse(string objectName, string message)
		{
			GameObject go = GameObject.Find(objectName);
			if (go)
				SendMessage(go, message, null);
			return go;
		}

		#endregion

		#region coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext())
				{
					Finish(c);
					return;
				}
			}
			catch (Exception e)
			{
				LogException(e, c.owner.GetType().Name + " coroutine");
				Finish(c);
				return;
			}
			object wait = c.routine.Current;
			c.waitFor = wait as Coroutine;
			c.until = wait is WaitForSeconds w ? Time.time + w.seconds : Time.time;
			c.frame = Time.frameCount + 1;
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			coroutines.Remove(c);
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done)
					continue;
				if (!c.owner || !c.owner.owner.isActive)
				{
					Finish(c);
					continue;
				}
				if (Time.frameCount >= c.frame && Time.time >= c.until && (c.waitFor == null || c.waitFor.done))
					Step(c);
			}
		}

		#endregion

		#region cloning

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (!source)
				throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<GameObject> outer = building;
			building = new List<GameObject>();
			GameObject copy;
			try
			{
				copy = CloneTree(source.transform, null, map).gameObject;
				foreach (KeyValuePair<Object, Object> pair in map.ToList())
					if (pair.Key is Component from && !(from is Transform))
						CopyFields(from, (Component)pair.Value, map);
				copy.name = source.name + "(Clone)";
				if (position.HasValue)
					copy.transform.position = position.Value;
				if (rotation.HasValue)
					copy.transform.rotation = rotation.Value;
			}
			finally
			{
				List<GameObject> made = building;
				building = outer;
				if (outer != null)
					outer.AddRange(made);
				else
					foreach (GameObject go in made)
						Wake(go);
			}
			return map[original];
		}

		static Transform CloneTree(Transform source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject from = source.gameObject;
			GameObject go = new GameObject(from.name) { layer = from.layer, tag = from.tag, isActive = from.isActive };
			map[from] = go;
			map[source] = go.transform;
			go.transform.parent = parent;
			go.transform.localPosition = source.localPosition;
			go.transform.localRotation = source.localRotation;
			foreach (Component c in from.components.Where(c => !(c is Transform)))
				map[c] = Attach(go, (Component)Activator.CreateInstance(c.GetType()));
			foreach (Transform child in source.children)
				CloneTree(child, go.transform, map);
			return go.transform;
		}

		/// <summary>
		/// Scripts keep what Unity would save (public fields); the engine's own parts keep all their state.
		/// References into the original point at the copy's own parts.
		/// </summary>
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			bool engineType = from.GetType().Assembly == typeof(Object).Assembly;
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (engineType || (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute))))
						f.SetValue(to, CopyValue(f.GetValue(from), map));
			if (from is Behaviour b)
				((Behaviour)to).isEnabled = b.isEnabled;
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
				return map.TryGetValue(o, out Object mine) ? mine : o;
			if (value is Array a)
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(CopyValue(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
					copy.Add(CopyValue(item, map));
				return copy;
			}
			// Any other reference value, such as an instance of a serializable plain class, stays
			// shared with the original, unlike Unity's Instantiate, which gives the clone its own
			// copy.
			return value;
		}

		#endregion

		#region the player loop

		/// <summary>
		/// One frame: Start, FixedUpdate and physics at 0.02 s steps, Update, coroutines, animations and
		/// particles, LateUpdate, OnPostRender, OnGUI; then destruction and any scene load.
		/// </summary>
		public static void Frame()
		{
			Time.BeginFrame();
			Input.BeginFrame();
			foreach (GameObject go in objects.ToArray())
				if (go.isActive && !go.destroyed)
					foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
						if (mb.awake && !mb.started && mb.isEnabled)
						{
							mb.started = true;
							Send(mb, "Start");
						}
			while (Time.NextFixedStep())
			{
				Broadcast("FixedUpdate");
				Physics.Step(Live().ToList());
			}
			Time.EndFixedSteps();
			Broadcast("Update");
			RunCoroutines();
			foreach (GameObject go in objects.ToArray())
				if (go.isActive && !go.destroyed)
					foreach (Component c in go.components.ToArray())
						(c as IAnimated)?.Tick();
			Broadcast("LateUpdate");
			foreach (Camera cam in Live().Where(g => g.isActive).Select(g => g.camera).Where(c => c && c.enabled).ToList())
				foreach (MonoBehaviour mb in cam.gameObject.components.OfType<MonoBehaviour>().ToArray())
					Send(mb, "OnPostRender");
			GUI.BeginFrame();
			Broadcast("OnGUI");
			GUI.EndFrame(Live().Where(g => g.isActive));
			Input.EndFrame();
			foreach (Object o in destroyLater.ToList())
				DestroyNow(o);
			destroyLater.Clear();
			LoadPending();
		}

		static void LoadPending()
		{
			if (levelToLoad == null)
				return;
			int index = scenes.FindIndex(s => string.Equals(s.name, levelToLoad, StringComparison.OrdinalIgnoreCase));
			levelToLoad = null;
			if (index < 0)
			{
				Output("log: Level couldn't be loaded because it is not registered");
				return;
			}
			foreach (GameObject go in objects.Where(g => !g.kept).ToList())
				Remove(go);
			coroutines.RemoveAll(c => !c.owner || c.owner.owner.destroyed);
			Application.loadedLevelName = scenes[index].name;
			Output("scene " + scenes[index].name);
			Build(scenes[index].build);
			SendToAll("OnLevelWasLoaded", index);
		}

		static void SendToAll(string name, object arg)
		{
			foreach (GameObject go in objects.ToArray())
				if (go.isActive && !go.destroyed)
					SendMessage(go, name, arg);
		}

		#endregion
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal Coroutine waitFor;
		internal double until;
		internal int frame;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>A component that the player loop moves on once a frame (animations, particles).</summary>
	internal interface IAnimated
	{
		void Tick();
	}

	public static class Time
	{
		/// <summary>
		/// A constant in this stub, unlike Unity, where Time.fixedDeltaTime can be set.
		/// </summary>
		public const float fixedDeltaTime = 0.02f;
		static double now, fixedNow, real;
		static bool inFixedStep;
		public static float timeScale = 1;
		public static int frameCount { get; private set; }

		public static float deltaTime => inFixedStep ? fixedDeltaTime : fixedDeltaTime * timeScale;
		public static float time => (float)(inFixedStep ? fixedNow : now);
		public static float fixedTime => (float)fixedNow;
		public static float realtimeSinceStartup => (float)real;

		internal static void Reset()
		{
			now = fixedNow = real = 0;
			timeScale = 1;
			frameCount = 0;
		}

		internal static void BeginFrame()
		{
			frameCount++;
			// Every frame advances real time by exactly 0.02 s, unlike Unity, which measures the
			// wall clock, so realtimeSinceStartup here only counts frames.
			real += fixedDeltaTime;
			now += fixedDeltaTime * timeScale;
		}

		internal static bool NextFixedStep()
		{
			if (fixedNow + fixedDeltaTime > now + 1e-6)
				return false;
			fixedNow += fixedDeltaTime;
			inFixedStep = true;
			return true;
		}

		internal static void EndFixedSteps() => inFixedStep = false;
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2 }

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = string.Empty;
		/// <summary>
		/// Always WindowsPlayer in this stub, unlike Unity, which reports the platform it actually
		/// runs on.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.WindowsPlayer;

		/// <summary>At the end of the frame; the name is found without regard to case.</summary>
		public static void LoadLevel(string name) => Engine.RequestLoad(name);
		/// <summary>
		/// Only prints the address, unlike Unity, which opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) => Engine.Output("open " + url);
		/// <summary>
		/// Only prints the file name and saves nothing, unlike Unity, which writes an image file.
		/// </summary>
		public static void CaptureScreenshot(string filename) => Engine.Output("screenshot " + filename);

		public static void Quit()
		{
			Engine.Output("quit");
			Engine.quit = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Engine.Output("log: " + message);
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// <summary>The host registers an asset under its path.</summary>
		public static void Add(string path, Object asset) => assets[path] = asset;
		/// <summary>
		/// Finds only what was registered with Add, unlike Unity, which loads from the project's
		/// Resources folders.
		/// </summary>
		public static Object Load(string path) => assets.TryGetValue(path, out Object a) ? a : null;
		public static Object Load(string path, Type type) => Load(path) is Object a && type.IsInstanceOfType(a) ? a : null;
	}
}
