/*
 * Wraps the scene's UI. On construction it finds its screens and texts by name across the whole
 * scene, the two screens even while inactive, and listens for boss changes to redraw the boss
 * text. Because ActiveComponent builds it on first use of the view, those objects must already be
 * in the scene then. Each Draw, Show or Hide method writes one text or toggles one object from the
 * model's fields.
 */
using App.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Draws the battle: effects, the start and game-over screens, the title and the boss texts.
/// </summary>
public class View
{
	[SceneBind("GameStartScreen", true)]
	Transform _gameStartScreen;

	[SceneBind("GameOverScreen", true)]
	Text _gameOverText;

	[SceneBind("TitleText")]
	Text _titleText;

	[SceneBind("BossText")]
	Text _bossText;

	readonly BattleModel _model;

	public View(BattleModel model)
	{
		_model = model;
		SceneBindContainer.BindObjects(this);
		_model.HeroLevelOnBossUpdated.AddListener(DrawBossStats);
	}

	public void DrawFx(string id, Vector3 position)
	{
		Object.Instantiate(Resources.Load<GameObject>("fx/" + id), position, Quaternion.identity);
	}

	public void ShowGameStartScreen()
	{
		_gameStartScreen.gameObject.SetActive(true);
	}

	public void HideGameStartScreen()
	{
		_gameStartScreen.gameObject.SetActive(false);
	}

	public void ShowGameOverScreen(bool win)
	{
		_gameOverText.text = win ? "You win!" : "Game over";
		_gameOverText.gameObject.SetActive(true);
	}

	public void HideGameOverScreen()
	{
		_gameOverText.gameObject.SetActive(false);
	}

	public void RedrawBoss()
	{
		// The saved boss level counts from zero, so level 0 shows as Boss 1.
		_bossText.text = "Boss " + (_model.BossPersistentLevel + 1);
	}

	public void DrawBoss()
	{
		_titleText.text = "Boss fight";
	}

	public void DrawBattle()
	{
		_titleText.text = "Level " + _model.CurrentLevel.Level + ", XP " + _model.XP;
	}

	void DrawBossStats()
	{
		var boss = _model.Boss;
		// For a boss at 3 of 3 HP and hero level 1 this reads the boss name followed by HP 3/3,
		// hero level 1.
		_bossText.text = boss.Name + " HP " + boss.HP + "/" + boss.StartHP + ", hero level " + _model.HeroLevelOnBoss;
	}
}
