// Stand-in for the Unity engine (UnityEngine): assets, sound, particles, animation, rendering parts that
// only hold their values, Screen, SystemInfo, PlayerPrefs (a plain file) and WWW (real HTTP).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;

namespace UnityEngine
{
	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Cubemap : Texture { }
	public class RenderTexture : Texture { }

	/// <summary>Plays for its duration, in real time.</summary>
	public class MovieTexture : Texture
	{
		public float duration;
		float end = -1;
		public void Play() => end = Time.realtimeSinceStartup + duration;
		public bool isPlaying => Time.realtimeSinceStartup < end;
	}

	public class Shader : Object { }

	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		public Shader shader = new Shader();
		public Material() { }
		/// <summary>
		/// The contents are ignored here and the default Shader is kept, whereas Unity's
		/// constructor builds the material from the shader source it is given.
		/// </summary>
		public Material(string contents) { }

		public Color color
		{
			get => properties.TryGetValue("_Color", out object c) ? (Color)c : Color.white;
			set => properties["_Color"] = value;
		}

		public void SetTexture(string propertyName, Texture texture) => properties[propertyName] = texture;
		public Texture GetTexture(string propertyName) => properties.TryGetValue(propertyName, out object t) ? t as Texture : null;
		public void SetColor(string propertyName, Color value) => properties[propertyName] = value;
		public Color GetColor(string propertyName) => properties.TryGetValue(propertyName, out object c) ? (Color)c : Color.white;
		/// <summary>
		/// Always true here, and nothing is set up for drawing; Unity activates this pass of the
		/// material for rendering.
		/// </summary>
		public bool SetPass(int pass) => true;
	}

	public class Renderer : Component
	{
		public bool castShadows, receiveShadows;
		Material own;

		/// <summary>This renderer's own material, made on first use.</summary>
		public Material material
		{
			get => own ??= new Material();
			set => own = value;
		}

		/// <summary>
		/// Always a one-element array holding material here; Unity returns every material the
		/// renderer has.
		/// </summary>
		public Material[] materials => new[] { material };
	}

	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer
	{
		public float time;
	}

	public enum LightRenderMode { Auto = 0, ForcePixel = 1 }
	public enum LightShadows { None = 0, Soft = 2 }

	public class Light : Behaviour
	{
		public LightRenderMode renderMode;
		public LightShadows shadows;
		public float intensity = 1, range = 10;
	}

	public class Camera : Behaviour
	{
		/// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
		public static Camera main =>
			Engine.Live().Where(g => g.isActive && g.tag == "MainCamera").Select(g => g.camera).FirstOrDefault(c => c && c.enabled);
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
	}

	public class AudioClip : Object
	{
		public float length = 1;
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	/// <summary>Plays a clip for its length in real time; the host hears the clip's name (Engine.Sound).</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop;
		float end = -1;

		public bool isPlaying => end >= 0 && (loop || Time.realtimeSinceStartup < end);

		public void Play()
		{
			if (!clip)
				return;
			end = Time.realtimeSinceStartup + clip.length;
			Engine.Sound(clip.name);
		}

		public void Stop() => end = -1;

		public void PlayOneShot(AudioClip oneShot)
		{
			if (oneShot)
				Engine.Sound(oneShot.name);
		}
	}

	/// <summary>Emits while emit is on (a one-shot emitter once per switch-on); each particle lives for its energy.</summary>
	public class ParticleEmitter : Component, IAnimated
	{
		public bool emit = true, oneShot;
		public float minEmission = 50, maxEmission = 50, minEnergy = 1, maxEnergy = 1;
		readonly List<float> deaths = new List<float>();
		bool burst;
		float owed;

		public int particleCount => deaths.Count;

		void IAnimated.Tick()
		{
			deaths.RemoveAll(d => d <= Time.time);
			int count = 0;
			if (!emit)
				burst = false;
			else if (oneShot && !burst)
			{
				burst = true;
				count = (int)Random.Range(minEmission, maxEmission);
			}
			else if (!oneShot)
			{
				owed += Random.Range(minEmission, maxEmission) * Time.deltaTime;
				count = (int)owed;
				owed -= count;
			}
			for (int i = 0; i < count; i++)
				deaths.Add(Time.time + Random.Range(minEnergy, maxEnergy));
		}
	}

	public class AnimationEvent
	{
		public float time, floatParameter;
		public string functionName;
	}

	public class AnimationClip : Object
	{
		public float length = 1;
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
		public void AddEvent(AnimationEvent e) => events.Add(e);
	}

	/// <summary>Plays its clip once; each event passed sends its function to this object.</summary>
	public class Animation : Behaviour, IAnimated
	{
		public AnimationClip clip;
		float time = -1;

		public bool Play()
		{
			time = 0;
			return clip;
		}

		void IAnimated.Tick()
		{
			if (time < 0 || !clip)
				return;
			float from = time;
			time += Time.deltaTime;
			foreach (AnimationEvent e in clip.events.Where(e => e.time >= from && e.time < time))
				gameObject.SendMessage(e.functionName, e.floatParameter);
			if (time >= clip.length)
				time = -1;
		}
	}

	/// <summary>
	/// Every call in this class does nothing, so nothing is drawn, whereas Unity's GL draws
	/// immediate-mode geometry.
	/// </summary>
	public static class GL
	{
		public const int QUADS = 7;
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void LoadOrtho() { }
		public static void Begin(int mode) { }
		public static void End() { }
		public static void TexCoord2(float x, float y) { }
		public static void Vertex3(float x, float y, float z) { }
	}

	public static class Gizmos
	{
		/// <summary>
		/// Draws nothing here; Unity draws the icon in the Scene view.
		/// </summary>
		public static void DrawIcon(Vector3 center, string name) { }
	}

	/// <summary>Plain values that the host may set.</summary>
	public static class Screen
	{
		/// <summary>
		/// These are plain fields that only the host or SetResolution change, whereas Unity's width
		/// and height are read-only and report the actual window.
		/// </summary>
		public static int width = 1024, height = 768;
		public static bool fullScreen;

		public static void SetResolution(int w, int h, bool full)
		{
			width = w;
			height = h;
			fullScreen = full;
		}
	}

	/// <summary>Plain values that the host may set.</summary>
	public static class SystemInfo
	{
		/// <summary>
		/// These values are fixed and always report support, whereas Unity reports what the actual
		/// hardware and graphics device offer.
		/// </summary>
		public static bool supportsImageEffects = true, supportsRenderTextures = true, supportsShadows = true;
		public static string graphicsDeviceName = "NVIDIA GeForce GTX 285";
	}

	/// <summary>Kept in a plain file, one "type key value" a line; its path is a setting (PLAYERPREFS).</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, (char type, string value)> values;
		static string path;

		public static string file
		{
			get => path ??= Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "PlayerPrefs.txt";
			set
			{
				path = value;
				values = null;
			}
		}

		static Dictionary<string, (char type, string value)> Values()
		{
			if (values == null)
			{
				values = new Dictionary<string, (char type, string value)>();
				if (File.Exists(file))
					foreach (string[] p in File.ReadAllLines(file).Select(l => l.Split(' ', 3)).Where(p => p.Length == 3))
						values[p[1]] = (p[0][0], p[2]);
			}
			return values;
		}

		static void Set(string key, char type, string value)
		{
			Values()[key] = (type, value);
			// Every Set rewrites the whole file at once here, whereas Unity keeps changes in
			// memory until Save is called or the application quits.
			Save();
		}

		static string Get(string key, char type) => Values().TryGetValue(key, out var v) && v.type == type ? v.value : null;

		public static void Save() => File.WriteAllLines(file, Values().Select(v => v.Value.type + " " + v.Key + " " + v.Value.value));
		public static bool HasKey(string key) => Values().ContainsKey(key);

		public static void DeleteKey(string key)
		{
			if (Values().Remove(key))
				Save();
		}

		public static void SetString(string key, string value) => Set(key, 's', value);
		public static void SetInt(string key, int value) => Set(key, 'i', value.ToString());
		public static void SetFloat(string key, float value) => Set(key, 'f', value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
		public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
		public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string v ? int.Parse(v) : defaultValue;

		public static float GetFloat(string key, float defaultValue = 0) =>
			Get(key, 'f') is string v ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
	}

	/// <summary>
	/// A real HTTP GET (or POST with a form), done when created; a proxy comes from the http_proxy setting.
	/// A failure or an answer other than 200 sets error.
	/// </summary>
	public class WWW
	{
		public string text = string.Empty, error;
		public bool isDone = true;
		public float progress = 1;
		public string data => text;

		public WWW(string url) : this(url, null) { }

		/// <summary>
		/// The request runs to its end inside the constructor here, so isDone and progress already
		/// read as finished when it returns, whereas Unity's WWW works in the background and
		/// updates them as it goes.
		/// </summary>
		public WWW(string url, WWWForm form)
		{
			string proxy = Environment.GetEnvironmentVariable("http_proxy");
			HttpClientHandler handler = new HttpClientHandler { UseProxy = proxy != null, Proxy = proxy != null ? new WebProxy(proxy) : null };
			try
			{
				using HttpClient client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) };
				HttpResponseMessage answer = form == null ? client.GetAsync(url).Result : client.PostAsync(url, new FormUrlEncodedContent(form.fields)).Result;
				text = answer.Content.ReadAsStringAsync().Result;
				if (answer.StatusCode != HttpStatusCode.OK)
					error = (int)answer.StatusCode + " " + answer.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.GetBaseException().Message;
			}
		}
	}
}
