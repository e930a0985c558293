/*
 * Random picks: a point inside bounds at the center's depth, or an item of a sequence, which must
 * not be empty.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Extensions
{
	public static Vector3 GetRandomInside(this Bounds bounds)
	{
		return new Vector3(Random.Range(bounds.min.x, bounds.max.x), Random.Range(bounds.min.y, bounds.max.y), bounds.center.z);
	}

	public static T GetRandomItem<T>(this IEnumerable<T> items)
	{
		var list = items.ToList();
		return list[Random.Range(0, list.Count)];
	}
}
