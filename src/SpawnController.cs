using System.Collections.Generic;
using App.Data;
using UnityEngine;

/// <summary>
/// Places the mobs and obstacles of the static data on the field, and the boss at the finish.
/// </summary>
public class SpawnController:ActiveComponent
{
	[SceneBind("SpawnRect")]
	SpriteRenderer _spawnRect;

	[SceneBind("Finish")]
	SpriteRenderer _finish;

	[SceneBind("ActiveZone")]
	SpriteRenderer _activeZone;

	protected override void OnInit()
	{
		SceneBindContainer.BindObjects(this);
	}

	public List<LevelObject> Spawn(GameObject parent)
	{
		var objects = new List<LevelObject>();
		foreach (var mob in _staticData.Mobs)
		{
			var o = Place(Resources.Load<MovableLevelObject>("mobs/" + mob.Id), mob, parent);
			o.Speed = mob.Speed;
			objects.Add(o);
		}
		foreach (var obstacle in _staticData.Obstacles)
		{
			objects.Add(Place(Resources.Load<StaticLevelObject>("obstacles/" + obstacle.Id), obstacle, parent));
		}
		return objects;
	}

	public MovableLevelObject SpawnBoss(int level, GameObject parent)
	{
		var boss = Instantiate(Resources.Load<MovableLevelObject>("bosses/" + level), _finish.transform.position, Quaternion.identity);
		boss.transform.parent = parent.transform;
		return boss;
	}

	/// <summary>
	/// The way from SpawnRect to Finish is cut into Zones + 1 bands; the first is left free, and an
	/// item of zone N stands in band N + 1.
	/// </summary>
	T Place<T>(T prefab, Item data, GameObject parent) where T:LevelObject
	{
		var start = _spawnRect.transform.position.y;
		var band = (_finish.transform.position.y - start) / (_staticData.Params.Zones + 1);
		var x = _activeZone.bounds.GetRandomInside().x;
		var o = Instantiate(prefab, new Vector3(x, start + band * (data.Zone + 1 + Random.value), 0), Quaternion.identity);
		o.Data = data;
		o.ZoneIndex = data.Zone;
		o.DeathFX = Resources.Load<GameObject>("fx/death");
		o.transform.parent = parent.transform;
		return o;
	}
}
