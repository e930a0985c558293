/*
 * Types read from JSON: battle states, items, mobs, bosses, spells, hero levels and game
 * parameters. StaticData.Load reads a config file from the streaming assets, then the data file
 * that config names, both with the shared serializer settings.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace App.Data;

public enum BattleState
{
	Preparing,
	HeroWalk,
	HeroDead,
	FinishReached,
	BossKilled
}

public class Item
{
	public string Id;
	/// <summary>
	/// Picks the band in which SpawnController places the item.
	/// </summary>
	public int Zone;
}

public class Mob:Item
{
	public int Level;
	public int XP;
	public float Speed;
}

public class Boss
{
	public string Name;
	public int HP;
	public int StartHP;
}

public class Spell
{
	public string Id;
	/// <summary>
	/// Index into the model's three spell slots.
	/// </summary>
	public int Slot;
	public int Level;
	public float PauseTime;
	public float Value1;
}

public class SpellSlot
{
	public Spell Spell;
}

public class HeroLevel
{
	public int Level;
	public int XP;
}

public class Params
{
	public float HeroSpeed;
	public float HitPause;
	public List<int> BossesLevels;
	/// <summary>
	/// Bands that carry items; the way to the finish is cut into Zones + 1 bands.
	/// </summary>
	public int Zones;
}

public class StaticData
{
	public Params Params;
	public List<HeroLevel> Levels;
	public Dictionary<string, string> Texts;
	public Dictionary<string, Spell> SpellsData;
	public List<Mob> Mobs;
	public List<Item> Obstacles;

	/// <summary>
	/// The config names the static data file; both are read from the streaming assets.
	/// </summary>
	public static StaticData Load()
	{
		var config = Read<Config>(GlobalSettings.CONFIG_FILE);
		// The config holds the path without extension; .json is added here.
		return Read<StaticData>(config.StaticDataPath + ".json");
	}

	static T Read<T>(string file)
	{
		var json = File.ReadAllText(Path.Combine(Application.streamingAssetsPath, file));
		return JsonConvert.DeserializeObject<T>(json, GlobalSettings.SerializerSettings);
	}
}
