using App.Data;
using UnityEngine;

/// <summary>
/// A mob or the boss. Mobs walk down at their speed while they are not frozen.
/// </summary>
public class MovableLevelObject:LevelObject
{
	public static bool IsFreezed = true;

	[HideInInspector]
	public float Speed;

	[HideInInspector]
	public Boss Boss;

	public Mob GetMobData()
	{
		return Data as Mob;
	}

	void Update()
	{
		if (IsFreezed) return;
		transform.position -= new Vector3(0, Speed * Time.deltaTime, 0);
	}
}
