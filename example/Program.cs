// The engine's part: builds the scene that the scripts bind by name, then runs frames from typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

// Top-level statements create named GameObjects carrying the components each script expects, and
// keep every Button in a dictionary so a "press" command can find it by name. One frame runs
// before any input is read. Each console line then sets mouse or key state, presses a button, sets
// a wait, or prints positions. Afterwards the loop always runs at least one frame, so the input a
// command sets is seen only by those frames.
var buttons = new Dictionary<string, Button>();

GameObject Make(string name, float x = 0, float y = 0, Transform parent = null)
{
	var o = new GameObject(name);
	o.transform.position = new Vector3(x, y, 0);
	o.transform.parent = parent;
	return o;
}

Button MakeButton(string name, Transform parent = null)
{
	// Assigning through the indexer replaces an earlier button of the same name instead of
	// throwing, as Add would.
	return buttons[name] = Make(name, parent: parent).AddComponent<Button>();
}

Make("ActiveZone").AddComponent<SpriteRenderer>().size = new Vector2(4, 20);
Make("SpawnRect", 0, -8).AddComponent<SpriteRenderer>();
Make("Finish", 0, 8).AddComponent<SpriteRenderer>();
var hero = Make("Hero", 0, -8);
hero.AddComponent<SpriteRenderer>();
hero.AddComponent<BoxCollider2D>();
hero.AddComponent<Animator>();
hero.AddComponent<HeroController>();
Make("SpawnController").AddComponent<SpawnController>();
Make("Logic").AddComponent<Logic>();
Make("BattleController").AddComponent<BattleController>();
Make("Controller").AddComponent<Controller>();
for (var i = 1; i <= 3; i++)
{
	var spellButton = MakeButton("Spell" + i + "Button").gameObject;
	spellButton.AddComponent<Text>();
	spellButton.AddComponent<SpellButton>();
}
MakeButton("ShowAdButton", Make("AdScreen").transform);
MakeButton("ResetButton");
Make("GameStartScreen").SetActive(false);
Make("GameOverScreen").AddComponent<Text>().gameObject.SetActive(false);
Make("TitleText").AddComponent<Text>();
Make("BossText").AddComponent<Text>();
Make("TeleportDestination", -1, -4).AddComponent<TeleportDestination>();
Make("TeleportDestination", 1, 2).AddComponent<TeleportDestination>();

// This first frame lets the scripts run once before the first command arrives.
Player.Frame();
string line;
while ((line = Console.ReadLine()) != null)
{
	var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	if (words.Length == 0) continue;
	var frames = 1;
	try
	{
		switch (words[0])
		{
			case "mouse":
			case "click":
				Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
				// "mouse" only moves the pointer, while "click" also sets MouseDown, and a later
				// "mouse" clears it again.
				Input.MouseDown = words[0] == "click";
				break;
			case "key":
				Input.KeysDown.Add(Enum.Parse<KeyCode>(words[1]));
				break;
			case "press":
				var button = buttons[words[1]];
				// activeInHierarchy is false while any parent is inactive, so ShowAdButton is
				// refused whenever AdScreen is inactive.
				if (button.gameObject.activeInHierarchy && button.interactable) button.onClick.Invoke();
				else Console.WriteLine(words[1] + " is hidden or not interactable");
				break;
			case "wait":
				// Seconds become whole frames: with a deltaTime of 0.02, "wait 1" gives 50 frames,
				// and a tiny or negative time still gives one.
				frames = Math.Max(1, (int)Math.Round(Number(words[1]) / Time.deltaTime));
				break;
			case "look":
				foreach (var t in UnityEngine.Object.FindObjectsOfType<Transform>())
				{
					var sprite = t.GetComponent<SpriteRenderer>();
					// Objects whose sprite is disabled are left out of the listing, while objects
					// with no sprite at all are listed.
					if (sprite == null || sprite.enabled) Console.WriteLine("  " + t.name + " " + t.position);
				}
				break;
			default:
				Console.WriteLine("unknown command: " + line);
				break;
		}
	}
	catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is KeyNotFoundException)
	{
		Console.WriteLine("cannot read: " + line);
	}
	for (var i = 0; i < frames; i++) Player.Frame();
}

// The invariant culture makes "0.5" parse the same way under every locale.
static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);
