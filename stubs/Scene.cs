// Stand-in for the game engine's scene: objects, components and transforms, without a renderer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object
{
	public string name;
	internal bool _destroyed;

	static bool IsNull(Object o)
	{
		return ReferenceEquals(o, null) || o._destroyed;
	}

	public static bool operator ==(Object a, Object b)
	{
		return IsNull(a) ? IsNull(b) : ReferenceEquals(a, b);
	}

	public static bool operator !=(Object a, Object b)
	{
		return !(a == b);
	}

	public override bool Equals(object other)
	{
		return ReferenceEquals(this, other);
	}

	public override int GetHashCode()
	{
		return base.GetHashCode();
	}

	/// <summary>
	/// Unlike Unity, which destroys at the end of the frame, the object goes at once here; a
	/// component only leaves its object's list.
	/// </summary>
	public static void Destroy(Object obj)
	{
		if (obj is Component c)
		{
			c._destroyed = true;
			c.gameObject._components.Remove(c);
			return;
		}
		var go = (GameObject)obj;
		Console.WriteLine("destroy " + go.name);
		go.transform.parent = null;
		go.Remove();
	}

	/// <summary>
	/// Only the object's own components are shallow-copied, without children or remapped
	/// references, and the clone keeps the source name, where Unity copies the whole hierarchy and
	/// adds (Clone) to the name.
	/// </summary>
	public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
	{
		var source = original as GameObject ?? ((Component)(Object)original).gameObject;
		var clone = new GameObject(source.name);
		clone.transform.position = position;
		clone.transform.rotation = rotation;
		foreach (var c in source._components.Skip(1)) clone.Attach(c.Copy());
		Console.WriteLine("spawn " + clone.name + " at " + position);
		return original is GameObject ? (T)(Object)clone : (T)(Object)clone._components[source._components.IndexOf((Component)(Object)original)];
	}

	public static T[] FindObjectsOfType<T>() where T : Object
	{
		return FindObjectsOfType(typeof(T), false).Cast<T>().ToArray();
	}

	public static Object[] FindObjectsOfType(Type type, bool includeInactive)
	{
		return Player.Objects.Where(o => includeInactive || o.activeInHierarchy).SelectMany(o => o._components).Where(type.IsInstanceOfType).ToArray();
	}
}

public class GameObject : Object
{
	internal readonly List<Component> _components = new List<Component>();
	internal bool _active = true;

	public GameObject(string name)
	{
		this.name = name;
		AddComponent<Transform>();
		Player.Objects.Add(this);
	}

	public Transform transform => (Transform)_components[0];
	public bool activeSelf => _active;
	public bool activeInHierarchy => _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

	public void SetActive(bool value)
	{
		if (_active != value) Console.WriteLine(name + (value ? " shown" : " hidden"));
		_active = value;
	}

	public T GetComponent<T>()
	{
		return (T)(object)_components.Find(c => c is T);
	}

	public T AddComponent<T>() where T : Component
	{
		return (T)AddComponent(typeof(T));
	}

	internal Component AddComponent(Type type)
	{
		foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
			foreach (var required in r.Types)
				if (!_components.Any(required.IsInstanceOfType)) AddComponent(required);
		return Attach((Component)Activator.CreateInstance(type));
	}

	internal Component Attach(Component c)
	{
		c.gameObject = this;
		c.name = name;
		_components.Add(c);
		return c;
	}

	internal void Remove()
	{
		_destroyed = true;
		foreach (var c in _components) c._destroyed = true;
		foreach (var child in transform._children.ToList()) child.gameObject.Remove();
		Player.Objects.Remove(this);
	}
}

public class Component : Object
{
	public GameObject gameObject { get; internal set; }
	public Transform transform => gameObject.transform;

	public T GetComponent<T>()
	{
		return gameObject.GetComponent<T>();
	}

	public Component[] GetComponentsInChildren(Type type, bool includeInactive)
	{
		if (!includeInactive && !gameObject.activeInHierarchy) return new Component[0];
		return gameObject._components.Where(type.IsInstanceOfType)
			.Concat(transform._children.SelectMany(t => t.GetComponentsInChildren(type, includeInactive))).ToArray();
	}

	internal Component Copy()
	{
		return (Component)MemberwiseClone();
	}
}

public class Transform : Component
{
	internal readonly List<Transform> _children = new List<Transform>();
	Transform _parent;
	/// <summary>
	/// Kept per object, so unlike Unity moving a parent does not move its children.
	/// </summary>
	public Vector3 position;
	public Quaternion rotation;

	public Transform parent
	{
		get { return _parent; }
		set
		{
			_parent?._children.Remove(this);
			_parent = value;
			_parent?._children.Add(this);
		}
	}
}

public class Behaviour : Component
{
	public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
	public Coroutine StartCoroutine(IEnumerator routine)
	{
		var coroutine = new Coroutine(this, routine);
		coroutine.Step();
		Player.Coroutines.Add(coroutine);
		return coroutine;
	}
}

public class SpriteRenderer : Behaviour
{
	public Vector2 size = new Vector2(1, 1);
	/// <summary>
	/// Comes from a size field, one unit square by default, where Unity takes it from the sprite.
	/// </summary>
	public Bounds bounds => new Bounds(transform.position, size);
}

public class Collider2D : Behaviour
{
}

public class BoxCollider2D : Collider2D
{
	public Vector2 size = new Vector2(1, 1);
}

public class Animator : Behaviour
{
	public void Play(string state)
	{
		Console.WriteLine(name + " plays " + state);
	}
}

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class RequireComponent : Attribute
{
	public readonly Type[] Types;

	public RequireComponent(params Type[] types)
	{
		Types = types;
	}
}

public class HideInInspector : Attribute
{
}
