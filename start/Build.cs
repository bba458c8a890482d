using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Helpers that the scene and prefab builders use to make what the editor made in Unity:
/// objects under a parent, buttons, labels, sprites and placeholder art.
/// </summary>
public static class Build
{
	public static GameObject Object(string name, Transform parent = null, Vector3? localPosition = null)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = localPosition ?? Vector3.zero;
		go.transform.localScale = Vector3.one;  // as a scene file gives it, whatever the parent's scale
		return go;
	}

	public static T Add<T>(string name, Transform parent = null, Action<T> set = null) where T : Component
	{
		var c = Object(name, parent).AddComponent<T>();
		set?.Invoke(c);
		return c;
	}

	/// <summary>A button as NGUI makes it: a collider, a UIButton and a sprite.</summary>
	public static GameObject Button(string name, Transform parent, string spriteName = null)
	{
		var go = Object(name, parent);
		go.AddComponent<BoxCollider>();
		go.AddComponent<UIButton>();
		go.AddComponent<UISprite>().spriteName = spriteName ?? name;
		return go;
	}

	public static GameObject Label(string name, Transform parent, string text = "")
	{
		var go = Object(name, parent);
		go.AddComponent<UILabel>().text = text;
		return go;
	}

	public static GameObject Sprite(string name, Transform parent, string spriteName = null)
	{
		var go = Object(name, parent);
		go.AddComponent<UISprite>().spriteName = spriteName ?? name;
		return go;
	}

	/// <summary>A blank placeholder texture where the game has art.</summary>
	public static Texture2D Texture(string name) => new Texture2D(2, 2) { name = name };

	/// <summary>A silent placeholder clip where the game has sound.</summary>
	public static AudioClip Clip(string name) => new AudioClip { name = name };

	/// <summary>A placeholder atlas that holds the named sprites.</summary>
	public static UIAtlas Atlas(string name, Transform parent, params string[] spriteNames)
	{
		var atlas = Object(name, parent).AddComponent<UIAtlas>();
		foreach (var s in spriteNames) atlas.spriteList.Add(new UIAtlas.Sprite { name = s });
		return atlas;
	}

	/// <summary>Sets a serialized field that the script keeps private, as the inspector does.</summary>
	public static void Field(Component component, string name, object value) =>
		component.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
}
