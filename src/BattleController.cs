/*
 * Runs one battle round on top of the shared model: Reset builds a fresh battlefield and waits in
 * Preparing while the hero follows the pointer, a click starts the walk, and reaching the finish
 * line starts a boss fight with a single boss spell. Model events for hero death, boss death and
 * spell requests are wired in OnInit and drive coroutines that play effects. OnLevelOver then
 * records the result, saves the boss level to PlayerPrefs on a win and blocks input behind an ad
 * screen. Per-attempt objects live under a battlefield container, and graves from losses live
 * under a separate one that survives resets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Data;
using UnityEngine;
using UnityEngine.UI;
using Unity.Components.Scene;
using Unity.Components.Logs;
using UnityEngine.Advertisements;
using Unity.Components.SoundsManager;
using UnityEngine.Events;
using UnityEngine.Analytics;

public class BattleController:ActiveComponent
{
    [SceneBind("Finish")]
    SpriteRenderer FinishRect;

    [SceneBind("SpawnRect")]
    SpriteRenderer SpawnRect;

	[SceneBind("Hero", true)]
	HeroController Hero;

	[SceneBind("ActiveZone")]
	SpriteRenderer ActiveZone;

	[SceneBind]
	SpawnController SpawnController;

    [SceneBind("ShowAdButton")]
	Button ShowAdButton;

    [SceneBind("AdScreen")]
    Transform AdScreen;

    [SceneBind("Spell1Button", true)]
	SpellButton Spell1Button;
	[SceneBind("Spell2Button", true)]
	SpellButton Spell2Button;
	[SceneBind("Spell3Button", true)]
	SpellButton Spell3Button;

    [SceneBind("ResetButton")]
	Button ResetButton;

	/// <summary>
	/// Only incremented, once per finished round in OnLevelOver.
	/// </summary>
	int _attempts;
	List<SpellButton> _spellButtons = new List<SpellButton>();
	/// <summary>
	/// Container created by Reset and StartBossFight; destroying it discards the current attempt's
	/// battlefield, including temporary graves.
	/// </summary>
	GameObject _tempBase;
	/// <summary>
	/// Created lazily by SpawnGrave and holds graves from lost rounds; it is hidden during a boss
	/// fight, shown again by Reset, and destroyed on a win or a reset click.
	/// </summary>
	GameObject _graveBase;
    bool _isAdActive;
    bool _isAdClicked;

    const string PERSISTENT_KEY = "BossPersistentLevel";
    /// <summary>
    /// Boss level for which the start screen was last shown; -1 makes the first Reset, and the
    /// first one after a reset click, show it.
    /// </summary>
    int _lastBossLevel = -1;

	protected override void OnInit()
	{
		SceneBindContainer.BindObjects(this);
		SpawnController.Init();
		Hero.Init();
		_spellButtons.Add(Spell1Button);
		_spellButtons.Add(Spell2Button);
		_spellButtons.Add(Spell3Button);

		// The i-th button gets the i-th model spell slot, so SpellSlots must hold at least three
		// entries.
		for (var i = 0; i < _spellButtons.Count; i++) 
		{
			_spellButtons[i].Init();
			_spellButtons[i].SetSlot(_model.SpellSlots[i]);
		}

        _model.Hero = Hero;
        _model.OnHeroKilled.AddListener(OnHeroDead);
        _model.OnBossKilled.AddListener(OnBossKilled);
        _model.OnSpellActionRequested.AddListener(OnSpellActionRequested);

        ResetButton.onClick.AddListener(OnResetClick);
        ShowAdButton.onClick.AddListener(OnAdButtonClick);
        AdScreen.gameObject.SetActive(false);
    }

    void OnAdButtonClick()
    {
        _isAdClicked = true;
    }

    void OnResetClick()
    {
        _model.CustomMobs.Clear();
        // Wipes every PlayerPrefs key, so LoadPersistent falls back to boss level 0; with
        // _lastBossLevel at -1, the following Reset shows the start screen again.
        PlayerPrefs.DeleteAll();
        _lastBossLevel = -1;
        if (_graveBase != null) Destroy(_graveBase);
        Reset();
    }

    void LoadPersistent()
    {
        if (PlayerPrefs.HasKey(PERSISTENT_KEY))
        {
            // Clamps the stored level into the BossesLevels range; for example, with five levels a
            // stored 7 becomes 4.
            _model.BossPersistentLevel = Mathf.Clamp(PlayerPrefs.GetInt(PERSISTENT_KEY), 0, _staticData.Params.BossesLevels.Count - 1);
        }
        else
        {
            _model.BossPersistentLevel = 0;
        }
    }

    void OnFinishReached()
    {
        StartBossFight();
	}

    void OnBossKilled()
    {
        _model.State = BattleState.BossKilled;
        // Stop must come before Lock because Stop is ignored once the hero is locked; the hero
        // stays locked until Reset unlocks it.
        Hero.Stop();
        Hero.Lock();
        StartCoroutine(DrawBossDeath());
    }

    IEnumerator DrawBossDeath()
    {
        var bounds = _model.BossObject.GetComponent<SpriteRenderer>().bounds;
        // Ten rounds of two effects at random points inside the boss sprite, each followed by a
        // wait of 0 to 0.25 s, so the sequence lasts at most 5 s.
        for (var i = 0; i < 10; i++)
        {
            _view.DrawFx("boss_explosion", bounds.GetRandomInside());
            yield return new WaitForSeconds(UnityEngine.Random.value / 4);
            _view.DrawFx("splash", bounds.GetRandomInside());
            yield return new WaitForSeconds(UnityEngine.Random.value / 4);
        }

        // The grave is temporary and parented under the battlefield container, so the next Reset
        // removes it.
        SpawnGrave(true, _model.BossObject.transform.position);
        Destroy(_model.BossObject.gameObject);
        StartCoroutine(OnLevelOver(true));
    }

    void StartBossFight()
    {
        _view.DrawBoss();
		_model.State = BattleState.HeroWalk;
		// Replaces the battlefield container, discarding whatever was parented under the previous
		// one.
		if (_tempBase != null) Destroy(_tempBase);
		_tempBase = new GameObject("[battlefield]");
		
		_model.Boss = new Boss();
		_model.Boss.Name = _staticData.Texts.GetRandomItem().Value;
        // Boss HP comes from the BossesLevels entry at the persistent level, which LoadPersistent
        // and OnLevelOver keep in range.
        _model.Boss.HP = _staticData.Params.BossesLevels[_model.BossPersistentLevel];
        _model.Boss.StartHP = _model.Boss.HP;
        _model.HeroLevelOnBossStart = _model.CurrentLevel.Level;
		_model.HeroLevelOnBoss = _model.CurrentLevel.Level;
		_model.HeroLevelOnBossChanged();
		// During the boss fight only Spell2Button stays visible, and the spell list is cleared
		// down to the boss explosion spell.
		Spell1Button.Hide();
		Spell3Button.Hide();

		Hero.transform.position = SpawnRect.transform.position;
        _model.BossObject = SpawnController.SpawnBoss(_model.BossPersistentLevel, _tempBase);
                                                                     
		_model.BossObject.Boss = _model.Boss;
		Logic.ClearSpell();
		Logic.TryAddSpell(_staticData.SpellsData["boss_explosion"], false);
		Spell2Button.Show();
		Hero.Walk();
		// Graves from lost rounds are hidden for the boss fight; Reset shows them again.
		if (_graveBase != null) _graveBase.SetActive(false);
	}

	IEnumerator OnLevelOver(bool win)
	{
		_attempts++;
		_view.ShowGameOverScreen(win);
		if (win)
        {
            // At the last boss level a win plays the global win sound; otherwise it plays the
            // local one.
            if (_model.BossPersistentLevel == _staticData.Params.BossesLevels.Count - 1)
            {
                Sound.PlayUI("win_global");
            }
            else
            {
                Sound.PlayUI("win_local");
            }
            _model.BossPersistentLevel++;
            // Incrementing and then clamping keeps the last level repeating; for example, with
            // three levels a win at level 2 gives 3, which is clamped back to 2 and saved.
            _model.BossPersistentLevel = Mathf.Clamp(_model.BossPersistentLevel, 0, _staticData.Params.BossesLevels.Count - 1);
            PlayerPrefs.SetInt(PERSISTENT_KEY, _model.BossPersistentLevel);
            if (_graveBase != null) Destroy(_graveBase);
        }
		else 
        {
			// A loss leaves a permanent grave at the hero's position.
			SpawnGrave();
            Sound.PlayUI("lose");
		}

		Analytics.CustomEvent("game_result", new Dictionary<string, object>
        {
            { "win", win },
            { "time", Time.realtimeSinceStartup },
            { "level", _model.CurrentLevel.Level }
        });

        // Only after a win does the round wait for the ad screen click before calling
        // AdController.ShowAdIfReady.
        if (win)
        {
            yield return StartCoroutine(WaitForAd());
            AdController.ShowAdIfReady(false);
        }
    }

    IEnumerator WaitForAd()
    {
        // _isAdActive makes Update ignore all input; _isAdClicked is cleared first so a click from
        // an earlier screen does not end this wait.
        _isAdActive = true;
        _isAdClicked = false;
        AdScreen.gameObject.SetActive(true);
        // Polls once per frame until OnAdButtonClick sets the flag.
        while (!_isAdClicked)
        {
            yield return new WaitForEndOfFrame();
        }
        AdScreen.gameObject.SetActive(false);
        _isAdActive = false;
    }

	void DisableSpells()
	{
		foreach (var b in _spellButtons) b.DisableButton();
	}

	void EnableSpells()
	{
		foreach (var b in _spellButtons) b.EnableButton();
	}

	void UpdateSpells()
	{
		foreach (var b in _spellButtons) b.OnUpdated();
	}

	void OnSpellActionRequested(Spell spell)
	{
		StartCoroutine(MakeSpellAction(spell));
	}

	IEnumerator MakeSpellAction(Spell spell)
	{
		// Stop runs before Lock for the same reason as in OnBossKilled; the hero stays locked
		// until the end of this coroutine, so Walk, Fight, Stop and Dead calls from elsewhere are
		// ignored meanwhile.
		Hero.Stop();
		Hero.Lock();

		// The boss spell plays its effect on the boss and waits PauseTime before the hit; every
		// other spell plays its effect at the hero.
		if (spell.Id == "boss_explosion")
		{
			_view.DrawFx(spell.Id, _model.BossObject.transform.position);
			yield return new WaitForSeconds(spell.PauseTime);
			Logic.HitBoss();
		}
		else 
		{
			_view.DrawFx(spell.Id, Hero.transform.position);
		}


		if (spell.Id == "right" || spell.Id == "left")
		{
			Sound.PlayUI("blink");
			yield return new WaitForSeconds(0.1f);
			var dir = (spell.Id == "right") ? 1 : -1;
			// Blink distance is Value1 times the active zone width, clamped to the zone; for
			// example, with width 10 and Value1 0.3, moving right from x 2 gives 5, or the zone's
			// max x if that is smaller.
			float x = Hero.transform.position.x + dir * spell.Value1 * ActiveZone.bounds.size.x;

			x = Mathf.Clamp(x, ActiveZone.bounds.min.x, ActiveZone.bounds.max.x);
			Hero.transform.position = new Vector3(x, Hero.transform.position.y, Hero.transform.position.z);
			yield return new WaitForSeconds(spell.PauseTime);
		}
		else if (spell.Id == "explosion")
		{
			// Drops destroyed entries in place, stepping i back after each removal, and stores
			// each remaining object's distance to the hero.
			for (var i = 0; i < _model.Objects.Count;i++)
			{
				var o = _model.Objects[i];
				if (o == null) 
				{
					_model.Objects.RemoveAt(i);
					i--;
				}
				else 
				{
					o.DistanceToHero = Vector3.Distance(o.transform.position, Hero.transform.position);
				}
			}

			// Sorts ascending by distance, which lets the loop below stop at the first object
			// beyond the radius.
			_model.Objects.Sort((a, b) => (a.DistanceToHero >= b.DistanceToHero) ? 1 : -1);

			// The radius scales with the zone width; only mobs at or below the hero's current
			// level are killed, and other objects in range are left alone.
			var explosionRadius = spell.Value1 * ActiveZone.bounds.size.x;
			foreach (var o in _model.Objects)
			{
				if (o.DistanceToHero > explosionRadius) break;

				var mob = o as MovableLevelObject;
				if (mob != null && mob.GetMobData().Level <= _model.CurrentLevel.Level)
				{
					Logic.KillMob(mob);
				}
			}

            yield return new WaitForSeconds(spell.PauseTime);
		}
		else if (spell.Id == "teleport")
		{
            Sound.PlayUI("teleport");
            var points = Scene.FindAll<TeleportDestination>();
			var pointsCluster = new List<TeleportDestination>();

			foreach (var p in points)
			{
				// Only destinations at or below the hero's height qualify; with none, the spell
				// does nothing beyond its sound and effect.
				if (p.transform.position.y <= Hero.transform.position.y) 
				{
					pointsCluster.Add(p);
				}
			}

			if (pointsCluster.Count > 0)
			{
				yield return new WaitForSeconds(spell.PauseTime);

				Hero.transform.position = pointsCluster.GetRandomItem().transform.position;
				_view.DrawFx(spell.Id, Hero.transform.position);
				yield return new WaitForSeconds(spell.PauseTime);
			}
		}
		else if (spell.Id == "shield")
		{
            Sound.PlayUI("shield_wear");
            Logic.AddShield();
		}

		// Unlocks and then restores the pose matching the state the battle reached meanwhile.
		Hero.UnLock();

		if (_model.State == BattleState.HeroWalk) Hero.Walk();
		else if (_model.State == BattleState.HeroDead) Hero.Dead();
	}

	public void OnHeroDead(MovableLevelObject killer)
	{
		// Repeated kill events are ignored once the hero is dead, so OnLevelOver runs once per
		// loss.
		if (_model.State != BattleState.HeroDead)
		{
			_model.State = BattleState.HeroDead;
			DisableSpells();
			Hero.Dead();

			StartCoroutine(OnLevelOver(false));
		}
	}

	void SpawnGrave()
	{
		SpawnGrave(false, Hero.transform.position);

	}

	void SpawnGrave(bool isTemp, Vector3 pos)
	{
        Sound.PlayUI("death2");
        if (_graveBase == null) _graveBase = new GameObject("[graves]");
		var prefab = Resources.Load<GameObject>("grave");
		var grave = Instantiate(prefab, pos, Quaternion.identity);
		// Temporary graves go under the battlefield container and disappear with it; others go
		// under the graves container, which outlives resets.
		if (!isTemp) grave.transform.parent = _graveBase.transform;
		else grave.transform.parent = _tempBase.transform;
	}

	void Reset()
	{
		if (_tempBase != null) Destroy(_tempBase);
		if (_graveBase != null) _graveBase.SetActive(true);

		Spell1Button.Show();
		Spell3Button.Show();
		Spell2Button.Show();
		_view.HideGameOverScreen();
		_view.HideGameStartScreen();

		// Must run before the start-screen check below so that check compares against the saved
		// level.
		LoadPersistent();
		_view.RedrawBoss();
		Logic.RemoveShield();
		_model.Objects.Clear();
		_tempBase = new GameObject("[battlefield]");
		Logic.ResetBattleStats();
		_model.Objects = SpawnController.Spawn(_tempBase);
		_model.SpellUsages.Clear();
		_model.SpellUsagesCount = 0;
		_model.OnSpellUsageUpdated();
		_model.State = BattleState.Preparing;
		
		// UnLock comes before Stop because after a boss kill the hero is still locked and Stop
		// would be ignored.
		Hero.UnLock();
		Hero.Stop();
		Hero.transform.position = SpawnRect.transform.position;
		DisableSpells();



		_view.DrawBattle();

        // A new boss level shows the start screen and parks the state in HeroDead; the next click
        // inside the active zone calls Reset again, which now finds the level unchanged and enters
        // Preparing.
        if (_lastBossLevel != _model.BossPersistentLevel)
        {
            _lastBossLevel = _model.BossPersistentLevel;
            _model.State = BattleState.HeroDead;
            _view.ShowGameStartScreen();
        }
	}

	private void Start()
	{
		Reset();
	}

	private void Update()
	{
        // While the ad screen is up, no input is handled.
        if (_isAdActive) return;

        // In debug builds only, Space jumps straight to the boss fight and Up Arrow grants 100 XP
        // at the hero.
        if (Debug.isDebugBuild)
		{
			if (Input.GetKeyDown(KeyCode.Space)) 
			{
				OnFinishReached();
			}

			if (Input.GetKeyDown(KeyCode.UpArrow)) 
			{
				Logic.AddXP(100, Hero.transform.position);
			}
		}

		// In these states any click inside the active zone restarts the round, including during a
		// walk.
		if (_model.State == BattleState.HeroDead || _model.State == BattleState.HeroWalk || _model.State == BattleState.FinishReached || _model.State == BattleState.BossKilled)
		{
			if (Input.GetMouseButtonDown(0))
			{
				Vector2 p = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				var restartAvail = ActiveZone.bounds.Contains(p);

				if (restartAvail)
				{
					Reset();
					return;
				}
			}
		}

		if (_model.State == BattleState.Preparing)
		{
			// The hero follows the pointer's x while it is inside the active zone; a click there
			// starts the walk and enables spells.
			Vector2 p = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			var isActiveZone = ActiveZone.bounds.Contains(p);

			if (isActiveZone)
			{
				Hero.transform.position = new Vector3(p.x, Hero.transform.position.y, Hero.transform.position.z);

				if (Input.GetMouseButtonDown(0))
				{
					_model.State = BattleState.HeroWalk;
					Hero.Walk();
					EnableSpells();
				}
			}
			

		}

		else if (_model.State == BattleState.HeroWalk)
		{
			
			// The state changes to FinishReached first, and StartBossFight then sets it back to
			// HeroWalk for the boss approach.
			if (Hero.transform.position.y >= FinishRect.transform.position.y) 
			{
				Log.Debug("finish reached");
				_model.State = BattleState.FinishReached;
				OnFinishReached();
			}
		}
	}
}
