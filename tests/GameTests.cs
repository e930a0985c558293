using System;
using System.Diagnostics;
using System.IO;
using Xunit;

/// <summary>
/// Plays the built example as a player would: each run is its own process, so the game's statics
/// start fresh, in its own working directory for PlayerPrefs.txt.
/// </summary>
public class GameTests
{
	const string Walk = "click 0 0;click 0 -3;";

	static string Play(string commands, string dir = null)
	{
		var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
		{
			WorkingDirectory = dir ?? Directory.CreateTempSubdirectory().FullName,
			RedirectStandardInput = true,
			RedirectStandardOutput = true
		};
		using var game = Process.Start(start);
		game.StandardInput.Write(commands.Replace(";", "\n"));
		game.StandardInput.Close();
		return game.StandardOutput.ReadToEnd();
	}

	static string Saved(int bossLevel)
	{
		var dir = Directory.CreateTempSubdirectory().FullName;
		File.WriteAllText(Path.Combine(dir, "PlayerPrefs.txt"), "BossPersistentLevel=" + bossLevel);
		return dir;
	}

	static int Count(string text, string part)
	{
		return text.Split(part).Length - 1;
	}

	[Fact]
	public void StartScreenWaitsForAClickInsideTheZone()
	{
		var output = Play("click 5 0");
		Assert.Contains("running game loop", output);
		Assert.Contains("GameStartScreen shown", output);
		Assert.Equal(1, Count(output, "GameStartScreen hidden"));
		Assert.Equal(2, Count(Play("click 0 0"), "GameStartScreen hidden"));
	}

	[Fact]
	public void HeroFollowsThePointerInsideTheZoneThenWalks()
	{
		var output = Play("click 0 0;press Spell1Button;mouse 5 0;look;mouse 1 0;click 1 -3;wait 1;look");
		Assert.Contains("Spell1Button is hidden or not interactable", output);
		Assert.Matches(@"Hero \(0.0, -8.0\)(.|\n)*sound walk \(loop\)(.|\n)*Hero plays walk(.|\n)*Hero \(1.0, -6.5\)", output);
		Assert.Contains("mobs/rat (-1.9, -1.4)", output);
	}

	[Fact]
	public void WeakMobDiesObstaclePushesBackAndATapRestarts()
	{
		var output = Play("click 0 0;click 1.5 -3;wait 5;look;click 0 0");
		Assert.Matches(@"sound spell2\nHero plays fight\n(.|\n)*TitleText: Level 1, XP 40\n(.|\n)*destroy mobs/bat", output);
		Assert.Contains("obstacles/stone plays fight", output);
		Assert.Matches(@"Hero \(1.5, -3.[0-9]\)", output);
		Assert.Equal(2, Count(output, "destroy [battlefield]"));
	}

	[Fact]
	public void StrongerMobKillsTheHeroAndATapRestartsTheSameBossWithTheGrave()
	{
		var output = Play("click 0 0;click -1.5 -3;wait 8;press Spell1Button;click 0 0;look");
		Assert.Contains("destroy mobs/rat", output);
		Assert.DoesNotContain("destroy mobs/wolf", output);
		Assert.Matches(@"GameOverScreen: Game over(.|\n)*sound lose\nanalytics game_result win=False", output);
		Assert.Contains("Spell1Button is hidden or not interactable", output);
		Assert.Matches(@"GameOverScreen hidden(.|\n)*  grave \(-1.5, -2.2\)", output);
		Assert.Equal(1, Count(output, "BossText: Boss 1"));
	}

	[Fact]
	public void XpRaisesTheLevelAndItsSpells()
	{
		var output = Play(Walk + "key UpArrow;key UpArrow;key UpArrow");
		Assert.Contains("Spell2Button: teleport\nTitleText: Level 2, XP 100", output);
		Assert.Contains("Spell2Button: shield\nTitleText: Level 3, XP 300", output);
	}

	[Fact]
	public void TeleportGoesToADestinationBelowTheHeroOnly()
	{
		Assert.Matches(@"spawn fx/teleport at \(0.0, -3.4\)\nsound teleport\nspawn fx/teleport at \(-1.0, -4.0\)", Play(Walk + "wait 3;key UpArrow;press Spell2Button;wait 1"));
		Assert.Equal(1, Count(Play(Walk + "key UpArrow;press Spell2Button;wait 1"), "spawn fx/teleport"));
	}

	[Fact]
	public void BlinkStopsAtTheZoneEdge()
	{
		var output = Play("click 0 0;click 1.5 -3;press Spell3Button;wait 0.5;press Spell3Button;wait 0.5;look");
		Assert.Contains("sound blink", output);
		Assert.Matches(@"  Hero \(2.0, ", output);
	}

	[Fact]
	public void ExplosionKillsOnlyWeakMobsWithinItsRadius()
	{
		var output = Play(Walk + "wait 4;press Spell2Button;wait 1");
		Assert.Contains("spawn fx/explosion at (0.0, -2.0)", output);
		Assert.Contains("destroy mobs/rat", output);
		Assert.DoesNotContain("destroy mobs/wolf", output);
		Assert.DoesNotContain("destroy mobs/bat", output);
		Assert.DoesNotContain("destroy obstacles", output);
	}

	[Fact]
	public void BossAtTheFinishKillsTheHero()
	{
		var output = Play(Walk + "key Space;wait 12");
		Assert.Matches(@"TitleText: Boss fight\ndestroy \[battlefield\]\nBossText: [A-Za-z ]+ HP 3/3, hero level 1\nSpell1Button hidden\nSpell3Button hidden\nspawn bosses/0 at \(0.0, 8.0\)", output);
		Assert.Contains("Spell2Button: boss_explosion", output);
		Assert.Contains("GameOverScreen: Game over", output);
	}

	[Fact]
	public void ShieldAbsorbsTheNextDeadlyFight()
	{
		var output = Play(Walk + "key UpArrow;key UpArrow;key UpArrow;press Spell2Button;wait 1;key Space;wait 12");
		Assert.Contains("sound shield_wear", output);
		Assert.Contains("finish reached", output);
		Assert.DoesNotContain("Game over", output);
	}

	[Fact]
	public void BossWinSavesProgressShowsTheAdAndRestartsAtTheNextBoss()
	{
		var dir = Saved(0);
		var hits = "press Spell2Button;wait 1;press Spell2Button;wait 1;press Spell2Button;wait 6;";
		var output = Play(Walk + "key Space;" + hits + "click 0 0;press ShowAdButton;wait 1;click 0 0", dir);
		Assert.Matches(@"HP 0/3(.|\n)*destroy bosses/0\nGameOverScreen: You win!\nGameOverScreen shown\nsound win_local\n(.|\n)*analytics game_result win=True(.|\n)*AdScreen shown\nAdScreen hidden\nad video\n", output);
		Assert.Contains("BossText: Boss 2\n", output);
		Assert.Contains("BossText: Boss 2\n", Play("", dir));
	}

	[Fact]
	public void LastBossTakesItsHpFromTheSavedLevelAndWinsGlobally()
	{
		var dir = Saved(2);
		var hits = "press Spell2Button;wait 1;press Spell2Button;wait 1;press Spell2Button;wait 1;press Spell2Button;wait 6";
		var output = Play(Walk + "key UpArrow;key UpArrow;key UpArrow;key Space;" + hits, dir);
		Assert.Contains("HP 10/10, hero level 3", output);
		Assert.Contains("HP 7/10", output);
		Assert.Contains("sound win_global", output);
		Assert.Equal("BossPersistentLevel=2", File.ReadAllText(Path.Combine(dir, "PlayerPrefs.txt")).Trim());
	}

	[Fact]
	public void ResetButtonWipesProgressAndGraves()
	{
		var dir = Saved(1);
		var output = Play("click 0 0;click -1.5 -3;wait 8;press ResetButton", dir);
		Assert.Matches(@"destroy \[graves\](.|\n)*BossText: Boss 1(.|\n)*GameStartScreen shown", output);
		Assert.False(File.Exists(Path.Combine(dir, "PlayerPrefs.txt")));
	}

	[Fact]
	public void SavedBossLevelPastTheListIsClampedToTheLastBoss()
	{
		Assert.Contains("BossText: Boss 3\n", Play("", Saved(7)));
	}
}
