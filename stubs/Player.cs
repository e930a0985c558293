// Stand-in for the game engine's player loop: runs one frame of messages, triggers and coroutines.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Player
{
	internal static readonly List<GameObject> Objects = new List<GameObject>();
	internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
	static readonly HashSet<MonoBehaviour> _awoken = new HashSet<MonoBehaviour>();
	static readonly HashSet<MonoBehaviour> _started = new HashSet<MonoBehaviour>();
	static readonly HashSet<(BoxCollider2D, BoxCollider2D)> _touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

	public static void Frame()
	{
		var behaviours = Live<MonoBehaviour>();
		foreach (var b in behaviours) if (_awoken.Add(b)) Send(b, "Awake");
		foreach (var b in behaviours) if (b != null && b.enabled && _started.Add(b)) Send(b, "Start");

		var colliders = Live<BoxCollider2D>().Where(c => c.enabled).ToList();
		_touching.RemoveWhere(p => !colliders.Contains(p.Item1) || !colliders.Contains(p.Item2));
		// Any two overlapping enabled box colliders get the trigger messages here; Unity also
		// needs a rigidbody and a trigger collider.
		for (var i = 0; i < colliders.Count; i++)
			for (var j = i + 1; j < colliders.Count; j++)
			{
				var pair = (colliders[i], colliders[j]);
				if (Overlap(pair.Item1, pair.Item2) == _touching.Contains(pair)) continue;
				var enter = _touching.Add(pair);
				if (!enter) _touching.Remove(pair);
				var message = enter ? "OnTriggerEnter2D" : "OnTriggerExit2D";
				Tell(pair.Item1, message, pair.Item2);
				Tell(pair.Item2, message, pair.Item1);
			}

		foreach (var b in Live<MonoBehaviour>()) if (b != null && b.enabled && _started.Contains(b)) Send(b, "Update");

		foreach (var c in Coroutines.ToList())
		{
			// Only a destroyed owner stops a coroutine here; Unity also stops it when the owner's
			// object is deactivated.
			if (c._owner == null || c.Done) Coroutines.Remove(c);
			else if (c.Ready) c.Step();
		}

		Time.time += Time.deltaTime;
		Input.MouseDown = false;
		Input.KeysDown.Clear();
	}

	static List<T> Live<T>()
	{
		return Objects.Where(o => o.activeInHierarchy).SelectMany(o => o._components.OfType<T>()).ToList();
	}

	static bool Overlap(BoxCollider2D a, BoxCollider2D b)
	{
		var d = a.transform.position - b.transform.position;
		return System.Math.Abs(d.x) < (a.size.x + b.size.x) / 2 && System.Math.Abs(d.y) < (a.size.y + b.size.y) / 2;
	}

	static void Tell(Collider2D self, string message, Collider2D other)
	{
		foreach (var b in self.gameObject._components.OfType<MonoBehaviour>().ToList()) Send(b, message, other);
	}

	static void Send(MonoBehaviour b, string message, params object[] args)
	{
		if (b == null) return;
		b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);
	}
}

public class Coroutine
{
	internal readonly MonoBehaviour _owner;
	readonly IEnumerator _routine;
	object _wait;
	internal bool Done;

	internal Coroutine(MonoBehaviour owner, IEnumerator routine)
	{
		_owner = owner;
		_routine = routine;
	}

	/// <summary>
	/// WaitForEndOfFrame resumes on the next frame here, not at the end of the same frame as in
	/// Unity.
	/// </summary>
	internal bool Ready => _wait is WaitForSeconds w ? Time.time >= w._until : !(_wait is Coroutine c) || c.Done;

	internal void Step()
	{
		if (_routine.MoveNext()) _wait = _routine.Current;
		else Done = true;
	}
}

public class WaitForSeconds
{
	internal readonly float _until;

	public WaitForSeconds(float seconds)
	{
		_until = Time.time + seconds;
	}
}

public class WaitForEndOfFrame
{
}
