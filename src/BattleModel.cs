/*
 * Holds the run's state in public fields that any code may set, plus UnityEvents that announce
 * changes. The two methods only fire their events, so a caller sets the fields first and then
 * calls one to notify listeners, such as View for the boss text and SpellButton for its label.
 */
using System.Collections.Generic;
using UnityEngine.Events;

namespace App.Data;

/// <summary>
/// State of the current run, shared by the controllers, the rules and the view.
/// </summary>
public class BattleModel
{
	public BattleState State;
	public HeroController Hero;
	public HeroLevel CurrentLevel;
	public int XP;
	public bool HasShield;
	public int BossPersistentLevel;
	public Boss Boss;
	public MovableLevelObject BossObject;
	public int HeroLevelOnBossStart;
	public int HeroLevelOnBoss;
	/// <summary>
	/// Three empty slots; Logic indexes this list by a spell's Slot, so a Slot outside 0 to 2
	/// throws.
	/// </summary>
	public List<SpellSlot> SpellSlots = new List<SpellSlot> { new SpellSlot(), new SpellSlot(), new SpellSlot() };
	public List<LevelObject> Objects = new List<LevelObject>();
	public List<Spell> SpellUsages = new List<Spell>();
	public int SpellUsagesCount;
	public List<Mob> CustomMobs = new List<Mob>();

	public UnityEvent<MovableLevelObject> OnHeroKilled = new UnityEvent<MovableLevelObject>();
	public UnityEvent OnBossKilled = new UnityEvent();
	public UnityEvent<Spell> OnSpellActionRequested = new UnityEvent<Spell>();
	public UnityEvent HeroLevelOnBossUpdated = new UnityEvent();
	public UnityEvent SpellUsageUpdated = new UnityEvent();

	public void HeroLevelOnBossChanged()
	{
		HeroLevelOnBossUpdated.Invoke();
	}

	public void OnSpellUsageUpdated()
	{
		SpellUsageUpdated.Invoke();
	}
}
