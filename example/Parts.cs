/*
 * Makes the placeholder parts that the scene builders compose. Obj creates named, tagged,
 * positioned objects, and Add or With attach a component and set it up in one call. Tex shares one
 * texture per name, while Clip makes a fresh clip on every call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Blank placeholder parts for the scenes: named objects, components, textures and sounds.</summary>
public static class Parts
{
	/// <summary>
	/// One texture per name for the program's whole run; Engine.Reset does not clear it.
	/// </summary>
	static readonly Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();
	public static readonly GUISkin Skin = new GUISkin { name = "game_skin" };

	/// <summary>
	/// The position is local to the parent, or in world space when the parent is null.
	/// </summary>
	public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged")
	{
		GameObject go = new GameObject(name) { tag = tag };
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// A null parent resolves to a null transform, which gives a root object.
	/// </summary>
	public static GameObject Obj(string name, GameObject parent, float x = 0, float y = 0, float z = 0) => Obj(name, parent?.transform, x, y, z);

	public static T Add<T>(this GameObject go, Action<T> set = null) where T : Component
	{
		T c = go.AddComponent<T>();
		set?.Invoke(c);
		return c;
	}

	/// <summary>
	/// Returns the object rather than the component, so calls can be chained.
	/// </summary>
	public static GameObject With<T>(this GameObject go, Action<T> set = null) where T : Component
	{
		go.Add(set);
		return go;
	}

	/// <summary>A box collider of the given size on the object.</summary>
	public static GameObject Box(this GameObject go, float sx, float sy, float sz, bool trigger = false) =>
		go.With<BoxCollider>(b => { b.size = new Vector3(sx, sy, sz); b.isTrigger = trigger; });

	/// <summary>
	/// Repeated names give the very same Texture2D.
	/// </summary>
	public static Texture2D Tex(string name)
	{
		if (!textures.TryGetValue(name, out Texture2D t))
			textures[name] = t = new Texture2D { name = name };
		return t;
	}

	public static Texture2D[] Frames(string name, int count)
	{
		Texture2D[] frames = new Texture2D[count];
		for (int i = 0; i < count; i++)
			frames[i] = Tex(name + "_" + i);
		return frames;
	}

	/// <summary>
	/// A new clip on every call, with no caching; the default length is 0.5 s.
	/// </summary>
	public static AudioClip Clip(string name, float length = 0.5f) => new AudioClip { name = name, length = length };

	public static AudioSource Sound(GameObject go, string clip, float length = 0.5f, bool loop = false) =>
		go.Add<AudioSource>(a => { a.clip = Clip(clip, length); a.loop = loop; });
}
