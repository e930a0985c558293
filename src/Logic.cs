using App.Data;
using UnityEngine;

/// <summary>
/// Game rules: fights, XP and hero levels, boss damage, the shield and the spell slots.
/// </summary>
public class Logic:ActiveComponent
{
	/// <summary>
	/// A mob at or below the hero's level dies; a stronger mob or the boss uses up the shield or
	/// kills the hero. An obstacle does nothing more.
	/// </summary>
	public static void ProcessCollision(HeroController hero, LevelObject obj)
	{
		var mob = obj as MovableLevelObject;
		if (mob == null) return;

		if (mob.Boss == null && mob.GetMobData().Level <= _model.CurrentLevel.Level) KillMob(mob);
		else if (_model.HasShield) RemoveShield();
		else _model.OnHeroKilled.Invoke(mob);
	}

	public static void KillMob(MovableLevelObject mob)
	{
		AddXP(mob.GetMobData().XP, mob.transform.position);
		mob.PrepareDestroy();
		Destroy(mob.gameObject);
	}

	public static void AddXP(int xp, Vector3 position)
	{
		_view.DrawFx("xp", position);
		_model.XP += xp;
		foreach (var level in _staticData.Levels)
		{
			if (level.Level > _model.CurrentLevel.Level && _model.XP >= level.XP)
			{
				_model.CurrentLevel = level;
				AddLevelSpells();
			}
		}
		_view.DrawBattle();
	}

	public static void HitBoss()
	{
		_model.Boss.HP -= _model.HeroLevelOnBoss;
		_model.HeroLevelOnBossChanged();
		if (_model.Boss.HP <= 0) _model.OnBossKilled.Invoke();
	}

	public static void AddShield()
	{
		_model.HasShield = true;
	}

	public static void RemoveShield()
	{
		_model.HasShield = false;
	}

	public static void ResetBattleStats()
	{
		_model.XP = 0;
		_model.CurrentLevel = _staticData.Levels[0];
		ClearSpell();
		AddLevelSpells();
	}

	public static void ClearSpell()
	{
		foreach (var slot in _model.SpellSlots) slot.Spell = null;
		_model.OnSpellUsageUpdated();
	}

	public static void TryAddSpell(Spell spell, bool replace)
	{
		var slot = _model.SpellSlots[spell.Slot];
		if (slot.Spell != null && !replace) return;
		slot.Spell = spell;
		_model.OnSpellUsageUpdated();
	}

	static void AddLevelSpells()
	{
		foreach (var spell in _staticData.SpellsData.Values)
		{
			if (spell.Level == _model.CurrentLevel.Level) TryAddSpell(spell, true);
		}
	}
}
