using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Helpers for walking a GameObject's hierarchy. Most can be called as extension methods on a GameObject.
/// </summary>
public static class WBTools
{
	/// <summary>
	/// Which objects of a hierarchy SetLayerRecursively changes: all, only those with a 2D collider, or only those without.
	/// </summary>
	public enum LayerType
	{
		ANY,
		COLLIDER,
		NON_COLLIDER
	}

	/// <summary>
	/// A child, grandchild, ... with the given name (depth first, inactive ones too); "a/b" finds b below a. Null if there is none.
	/// </summary>
	public static GameObject FindChildByName(this GameObject parent, string name)
	{
		if(parent == null || string.IsNullOrEmpty(name))
		{
			return null;
		}

		int slash = name.IndexOf('/');
		if(slash >= 0)
		{
			GameObject first = FindChildByName(parent, name.Substring(0, slash));
			return first != null ? FindChildByName(first, name.Substring(slash + 1)) : null;
		}

		Transform transform = parent.transform;
		for(int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if(child.name == name)
			{
				return child.gameObject;
			}
		}

		for(int i = 0; i < transform.childCount; i++)
		{
			GameObject found = FindChildByName(transform.GetChild(i).gameObject, name);
			if(found != null)
			{
				return found;
			}
		}

		return null;
	}

	public static void SetLayerRecursively(this GameObject gameObject, int layer, LayerType layerType = LayerType.ANY)
	{
		if(gameObject == null)
		{
			return;
		}

		if(_MatchesLayerType(gameObject, layerType))
		{
			gameObject.layer = layer;
		}

		foreach(GameObject child in GetChildGameObjects(gameObject))
		{
			SetLayerRecursively(child, layer, layerType);
		}
	}

	public static void SetTagRecursively(GameObject gameObject, string tag)
	{
		if(gameObject == null)
		{
			return;
		}

		gameObject.tag = tag;

		foreach(GameObject child in GetChildGameObjects(gameObject))
		{
			SetTagRecursively(child, tag);
		}
	}

	public static void SetTagAndLayerRecursively(GameObject gameObject, string tag, int layer, LayerType layerType = LayerType.ANY)
	{
		SetTagRecursively(gameObject, tag);
		SetLayerRecursively(gameObject, layer, layerType);
	}

	/// <summary>
	/// The direct children.
	/// </summary>
	public static GameObject[] GetChildGameObjects(this GameObject gameObject)
	{
		Transform transform = gameObject.transform;
		GameObject[] children = new GameObject[transform.childCount];
		for(int i = 0; i < children.Length; i++)
		{
			children[i] = transform.GetChild(i).gameObject;
		}
		return children;
	}

	/// <summary>
	/// All children, grandchildren, ... (not the object itself).
	/// </summary>
	public static List<GameObject> GetAllChildGameObjectsRecursive(GameObject gameObject)
	{
		List<GameObject> result = new List<GameObject>();
		foreach(GameObject child in GetChildGameObjects(gameObject))
		{
			result.Add(child);
			result.AddRange(GetAllChildGameObjectsRecursive(child));
		}
		return result;
	}

	/// <summary>
	/// The components of type T on the object and on all objects below it (inactive ones too).
	/// </summary>
	public static List<T> GetComponentsRecursively<T>(GameObject gameObject) where T : Component
	{
		List<T> result = new List<T>();
		_AddComponentsRecursively(gameObject, result);
		return result;
	}

	public static List<T> GetComponentsInChildrenRecursively<T>(GameObject gameObject) where T : Component
	{
		return GetComponentsRecursively<T>(gameObject);
	}

	/// <summary>
	/// The first component of type T on a parent, grandparent, ... (or on the object itself with includeSelf).
	/// </summary>
	public static T FindComponentInParent<T>(GameObject gameObject, bool includeSelf = false) where T : Component
	{
		if(gameObject == null)
		{
			return null;
		}

		Transform transform = includeSelf ? gameObject.transform : gameObject.transform.parent;
		while(transform != null)
		{
			T component = transform.GetComponent<T>();
			if(component != null)
			{
				return component;
			}
			transform = transform.parent;
		}

		return null;
	}

	/// <summary>
	/// A new object, named after T, carrying a new T.
	/// </summary>
	public static T CreateMonoBehaviourObject<T>() where T : MonoBehaviour
	{
		GameObject gameObject = new GameObject(typeof(T).Name);
		return gameObject.AddComponent<T>();
	}

	private static void _AddComponentsRecursively<T>(GameObject gameObject, List<T> result) where T : Component
	{
		if(gameObject == null)
		{
			return;
		}

		result.AddRange(gameObject.GetComponents<T>());

		foreach(GameObject child in GetChildGameObjects(gameObject))
		{
			_AddComponentsRecursively(child, result);
		}
	}

	private static bool _MatchesLayerType(GameObject gameObject, LayerType layerType)
	{
		switch(layerType)
		{
			case LayerType.COLLIDER:
				return gameObject.GetComponent<Collider2D>() != null;
			case LayerType.NON_COLLIDER:
				return gameObject.GetComponent<Collider2D>() == null;
			default:
				return true;
		}
	}
}
