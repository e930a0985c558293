/*
 * Each test drives the built game with a script of commands sent as input lines and matches the
 * printed log, whose lines record shown and hidden objects, text changes, sounds, spawns,
 * destructions and analytics. Progress lives in PlayerPrefs.txt in the working directory, so a
 * test that reuses a folder sees what an earlier run saved.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

/// <summary>
/// Each run is its own process of the built example, so the game's statics start fresh.
/// </summary>
public class GameTests
{
	/// <summary>
	/// Prefix used by most tests; the click at 0 0 hides the start screen, as the first test
	/// asserts.
	/// </summary>
	const string Walk = "click 0 0;click 0 -3;";
	/// <summary>
	/// Presses the button named Spell2Button, then waits 1.
	/// </summary>
	const string Hit = "press Spell2Button;wait 1;";

	/// <summary>
	/// Without dir each run gets a new empty working directory, so no saved progress carries over
	/// between runs.
	/// </summary>
	static string Play(string commands, string dir = null)
	{
		var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
		{
			WorkingDirectory = dir ?? Directory.CreateTempSubdirectory().FullName,
			RedirectStandardInput = true,
			RedirectStandardOutput = true
		};
		using var game = Process.Start(start);
		// Each semicolon becomes a line break; closing the input ends the script, and the whole
		// output is read after the game finishes writing.
		game.StandardInput.Write(commands.Replace(";", "\n"));
		game.StandardInput.Close();
		return game.StandardOutput.ReadToEnd();
	}

	/// <summary>
	/// Writes a prefs file in key=value form holding only the saved boss level and returns its
	/// folder for Play.
	/// </summary>
	static string Saved(int bossLevel)
	{
		var dir = Directory.CreateTempSubdirectory().FullName;
		File.WriteAllText(Path.Combine(dir, "PlayerPrefs.txt"), "BossPersistentLevel=" + bossLevel);
		return dir;
	}

	[Fact]
	public void StartScreenWaitsForAClickInsideTheZone()
	{
		// A click at 5 0 leaves the start screen as the last output line, while one at 0 0 hides
		// it.
		Assert.Matches("running game loop(?s).*GameStartScreen shown\n$", Play("click 5 0"));
		Assert.Matches("GameStartScreen shown\n(?s).*GameStartScreen hidden", Play("click 0 0"));
	}

	[Fact]
	public void HeroFollowsThePointerInsideTheZoneThenWalks()
	{
		var output = Play("click 0 0;press Spell1Button;mouse 5 0;look;mouse 1 0;click 1 -3;wait 1;look");
		// A spell press before the walk is reported as hidden or not interactable.
		Assert.Contains("Spell1Button is hidden or not interactable", output);
		Assert.Matches(@"Hero \(0.0, -8.0\)(?s).*sound walk \(loop\).*Hero plays walk.*Hero \(1.0, -6.5\).*mobs/rat \(-1.9, -1.4\)", output);
	}

	[Fact]
	public void WeakMobDiesObstaclePushesBackAndATapRestarts()
	{
		var output = Play("click 0 0;click 1.5 -3;wait 5;look;click 0 0;look");
		Assert.Matches(@"sound spell2\nHero plays fight\n(?s).*XP 40\n.*destroy mobs/bat.*stone plays fight.*Hero \(1.5, -3.\d\).*Hero \(0.0, -8.0\)", output);
	}

	[Fact]
	public void StrongerMobKillsTheHeroAndATapRestartsTheSameBossWithTheGrave()
	{
		var output = Play("click 0 0;click -1.5 -3;wait 8;press Spell1Button;click 0 0;look");
		Assert.Matches(@"destroy mobs/rat(?s).*Game over.*sound lose\nanalytics game_result win=False.*not interactable.*GameOverScreen hidden.*  grave \(-1.5, -2.2\)", output);
		Assert.DoesNotContain("destroy mobs/wolf", output);
		// Two pieces mean the text appears exactly once, so the restart after death keeps the same
		// boss.
		Assert.Equal(2, output.Split("BossText: Boss 1").Length);
	}

	[Fact]
	public void XpRaisesTheLevelAndItsSpells()
	{
		Assert.Matches("teleport\nTitleText: Level 2, XP 100\n(?s).*shield\nTitleText: Level 3, XP 300", Play(Walk + "key UpArrow;key UpArrow;key UpArrow"));
	}

	[Fact]
	public void TeleportGoesToADestinationBelowTheHeroOnly()
	{
		Assert.Contains("sound teleport\nspawn fx/teleport at (-1.0, -4.0)", Play(Walk + "wait 3;key UpArrow;" + Hit));
		// The negative lookahead checks that no spawn line follows the teleport sound when the key
		// is pressed without the earlier wait.
		Assert.Matches("sound teleport\n(?!spawn)", Play(Walk + "key UpArrow;" + Hit));
	}

	[Fact]
	public void BlinkStopsAtTheZoneEdge()
	{
		Assert.Matches(@"sound blink(?s).*  Hero \(2.0, ", Play("click 0 0;click 1.5 -3;press Spell3Button;wait 0.5;press Spell3Button;wait 0.5;look"));
	}

	[Fact]
	public void ExplosionKillsOnlyWeakMobsWithinItsRadius()
	{
		var output = Play(Walk + "wait 4;" + Hit);
		Assert.Matches(@"fx/explosion at \(0.0, -2.0\)(?s).*destroy mobs/rat", output);
		// Three pieces mean exactly two destroy lines in the whole run.
		Assert.Equal(3, output.Split("destroy ").Length);
	}

	[Fact]
	public void BossAtTheFinishKillsTheHero()
	{
		Assert.Matches(@"Boss fight\ndestroy \[battlefield\]\nBossText: [A-Za-z ]+ HP 3/3, hero level 1\nSpell1Button hidden\nSpell3Button hidden\nspawn bosses/0 at \(0.0, 8.0\)(?s).*Spell2Button: boss_explosion.*Game over", Play(Walk + "key Space;wait 12"));
	}

	[Fact]
	public void ShieldAbsorbsTheNextDeadlyFight()
	{
		var output = Play(Walk + "key UpArrow;key UpArrow;key UpArrow;" + Hit + "key Space;wait 12");
		Assert.Matches("shield_wear(?s).*finish reached", output);
		Assert.DoesNotContain("Game over", output);
	}

	[Fact]
	public void BossWinSavesProgressShowsTheAdAndRestartsAtTheNextBoss()
	{
		var dir = Saved(0);
		var output = Play(Walk + "key Space;" + Hit + Hit + Hit + "wait 5;click 0 0;press ShowAdButton;wait 1;click 0 0", dir);
		Assert.Matches(@"HP 0/3(?s).*destroy bosses/0\nGameOverScreen: You win!\nGameOverScreen shown\nsound win_local\n.*win=True.*AdScreen shown\nAdScreen hidden\nad video\n.*BossText: Boss 2\n", output);
		// A fresh run in the same folder reads the saved progress and shows the second boss.
		Assert.Contains("BossText: Boss 2\n", Play("", dir));
	}

	[Fact]
	public void LastBossTakesItsHpFromTheSavedLevelAndWinsGlobally()
	{
		var dir = Saved(2);
		var output = Play(Walk + "key UpArrow;key UpArrow;key UpArrow;key Space;" + Hit + Hit + Hit + Hit + "wait 5", dir);
		// Saved level 2 gives a boss with 10 HP; at hero level 3 each hit takes 3, so one hit
		// leaves 7 and four take 12, past zero.
		Assert.Matches("HP 10/10, hero level 3\n(?s).*HP 7/10.*win_global", output);
		// A win at the last boss leaves the saved level unchanged.
		Assert.Equal("BossPersistentLevel=2\n", File.ReadAllText(Path.Combine(dir, "PlayerPrefs.txt")));
	}

	[Fact]
	public void ResetButtonWipesProgressAndGraves()
	{
		var dir = Saved(1);
		Assert.Matches(@"destroy \[graves\](?s).*BossText: Boss 1.*GameStartScreen shown", Play("click 0 0;click -1.5 -3;wait 8;press ResetButton", dir));
		// The reset deletes the prefs file rather than writing zeros.
		Assert.False(File.Exists(Path.Combine(dir, "PlayerPrefs.txt")));
	}

	[Fact]
	public void SavedBossLevelPastTheListIsClampedToTheLastBoss()
	{
		// Level 7 shows as Boss 3, since the text adds one to the clamped level 2.
		Assert.Contains("BossText: Boss 3\n", Play("", Saved(7)));
	}
}
