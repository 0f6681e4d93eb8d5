// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and transforms,
// with Unity's null (a destroyed object equals null and is false as a bool).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum HideFlags { HideAndDontSave = 13 }

	public class Object
	{
		internal bool destroyed;
		string objectName = string.Empty;
		public HideFlags hideFlags;

		public virtual string name { get => objectName; set => objectName = value; }

		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static bool operator ==(Object a, Object b) => (!a && !b) || (a && ReferenceEquals(a, b));
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object u ? this == u : o == null && !this;
		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		public override string ToString() => name + " (" + GetType().Name + ")";

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, position, rotation);
		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj) { if (obj) Engine.destroyLater.Add(obj); }
		public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go)
				foreach (GameObject g in go.transform.root.gameObject.Tree())
					g.kept = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isActive = true, kept, asset, awake;
		public int layer;
		/// <summary>
		/// Any string is accepted here, both as a tag and in CompareTag, whereas Unity throws when
		/// a tag that is not defined is set.
		/// </summary>
		public string tag = "Untagged";
		public Transform transform { get; }
		public GameObject gameObject => this;

		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)Engine.Attach(this, new Transform());
			Engine.Created(this);
		}

		public bool active
		{
			get => isActive;
			set => Engine.SetActive(this, value);
		}

		/// <summary>Unity 3: this object and every object below it.</summary>
		public void SetActiveRecursively(bool state)
		{
			foreach (GameObject g in Tree())
				g.active = state;
		}

		internal IEnumerable<GameObject> Tree() => transform.Descendants().Select(t => t.gameObject);

		public bool CompareTag(string t) => tag == t;

		public Component AddComponent(Type type) => Engine.AddComponent(this, type);
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type type) => components.FirstOrDefault(c => c && type.IsInstanceOfType(c));
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		public Component GetComponent(string type) => components.FirstOrDefault(c => c && c.GetType().Name == type);

		/// <summary>Active objects only, this one first.</summary>
		public Component[] GetComponentsInChildren(Type type) =>
			Tree().Where(g => g.isActive).SelectMany(g => g.components).Where(c => c && type.IsInstanceOfType(c)).ToArray();

		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Collider collider => GetComponent<Collider>();
		public Renderer renderer => GetComponent<Renderer>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Light light => GetComponent<Light>();
		public Camera camera => GetComponent<Camera>();
		public GUITexture guiTexture => GetComponent<GUITexture>();
		public ParticleEmitter particleEmitter => GetComponent<ParticleEmitter>();
		public Animation animation => GetComponent<Animation>();

		public void SendMessage(string methodName, object value) => Engine.SendMessage(this, methodName, value);

		/// <summary>The first active object in the scene with that name.</summary>
		public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.isActive && g.name == name);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(g => g.isActive && g.tag == tag).ToArray();
	}

	public class Component : Object
	{
		internal GameObject owner;
		public GameObject gameObject => owner;
		public Transform transform => owner.transform;
		public override string name { get => owner.name; set => owner.name = value; }

		public Rigidbody rigidbody => owner.rigidbody;
		public Collider collider => owner.collider;
		public Renderer renderer => owner.renderer;
		public AudioSource audio => owner.audio;
		public Light light => owner.light;
		public GUITexture guiTexture => owner.guiTexture;
		public ParticleEmitter particleEmitter => owner.particleEmitter;
		public Animation animation => owner.animation;

		public Component GetComponent(Type type) => owner.GetComponent(type);
		public T GetComponent<T>() where T : Component => owner.GetComponent<T>();
		public Component GetComponent(string type) => owner.GetComponent(type);
		public Component[] GetComponentsInChildren(Type type) => owner.GetComponentsInChildren(type);
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;

		public bool enabled
		{
			get => isEnabled;
			set
			{
				if (isEnabled == value)
					return;
				isEnabled = value;
				// Only enabling sends a message here, whereas Unity also sends OnDisable when a
				// behaviour is disabled.
				if (value && this is MonoBehaviour mb && owner.isActive && mb.awake)
					Engine.Send(mb, "OnEnable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awake, started;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public Coroutine StartCoroutine_Auto(IEnumerator routine) => Engine.StartCoroutine(this, routine);
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	public class Transform : Component
	{
		Vector3 local;
		Quaternion localRot = Quaternion.identity;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Transform root => parentTransform ? parentTransform.root : this;

		internal IEnumerable<Transform> Descendants() =>
			new[] { this }.Concat(children.ToList().SelectMany(c => c.Descendants()));

		public Vector3 localPosition { get => local; set => local = value; }
		public Quaternion localRotation { get => localRot; set => localRot = value.Normalized(); }

		public Vector3 position
		{
			get => parentTransform ? parentTransform.TransformPoint(local) : local;
			set => local = parentTransform ? parentTransform.InverseTransformPoint(value) : value;
		}

		public Quaternion rotation
		{
			get => parentTransform ? parentTransform.rotation * localRot : localRot;
			set => localRotation = parentTransform ? Quaternion.Inverse(parentTransform.rotation) * value : value;
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRot.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;

		/// <summary>
		/// No scale is applied here, whereas Unity's TransformPoint and InverseTransformPoint also
		/// take the transform's scale into account.
		/// </summary>
		public Vector3 TransformPoint(Vector3 p) => position + rotation * p;
		public Vector3 InverseTransformPoint(Vector3 p) => Quaternion.Inverse(rotation) * (p - position);

		/// <summary>Turns about the object's own axes.</summary>
		public void Rotate(Vector3 eulers) => localRotation = localRot * Quaternion.Euler(eulers);
		public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));

		public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
		public void LookAt(Transform target, Vector3 worldUp) => LookAt(target.position, worldUp);
		public void LookAt(Vector3 point) => LookAt(point, Vector3.up);
		public void LookAt(Vector3 point, Vector3 worldUp) => rotation = Quaternion.LookRotation(point - position, worldUp);

		/// <summary>A child by name, or a path of names separated by '/'.</summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (!t)
					return null;
			}
			return t;
		}

		public Transform FindChild(string name) => Find(name);
	}
}
