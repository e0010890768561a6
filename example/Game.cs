// The start: does the host's part (Unity's player, and the scenes the editor would hold) for the
// scripts in src/, and reads commands from standard input. See README.md.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene from code and turns text commands into engine frames; Main reads them from
/// standard input, while the tests call Start and Do directly and so take the same path.
/// </summary>
public static class Game
{
	/// <summary>
	/// Seconds per frame; wait turns seconds into a count of frames of this length, so 1 second is
	/// 50 frames and 0.04 is 2.
	/// </summary>
	public const float FrameTime = 0.02f;

	public static void Main (string[] args)
	{
		// --testing may stand anywhere among the arguments; it only reaches the Level scene, which
		// hands it to the chaos bar.
		Start (args.Contains ("--testing"));
		string line;
		// Ends at the end of input or once a frame has set Engine.quit; output is written as is,
		// because Do ends its own lines.
		while (!Engine.quit && (line = Console.ReadLine ()) != null)
			Console.Write (Do (line));
	}

	public static void Start (bool testing)
	{
		// Reseeding first gives every run, and every test that calls Start, the same random
		// numbers.
		UnityEngine.Random.seed = 1;
		// Scenes are registered as builders, not built now, so Engine.Load can rebuild one from
		// nothing on each load; a second Start replaces the entries.
		Engine.levels["MainMenu"] = () => Menu (("Play", m => m.LoadLevelButton ("Level")), ("Quit", m => m.QuitButton ()));
		Engine.levels["GameOver"] = () => Menu (("MainMenu", m => m.LoadLevelButton ("MainMenu")), ("Quit", m => m.QuitButton ()));
		// The lambda captures testing, so a Level reloaded later keeps the same mode.
		Engine.levels["Level"] = () => Level (testing);
		Engine.Load ("MainMenu");
	}

	// Runs one command and returns what it prints.
	public static string Do (string line)
	{
		// Runs of spaces collapse, and a blank line gives no words and prints nothing.
		var words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return "";
		switch (words[0]) {
		case "wait":
			// Rounding instead of truncating keeps float error from losing a frame, since 2.1 s
			// must be 105 frames; zero or negative seconds run none. A missing or unparsable
			// number throws out of Do.
			for (int i = (int)Math.Round (Number (words[1]) / FrameTime); i > 0 && !Engine.quit; i--)
				Engine.Frame (FrameTime);
			return "";
		case "click":
			// Find sees only active objects, so an inactive button reads as missing; ?. keeps an
			// absent object from throwing.
			var button = GameObject.Find (words[1])?.GetComponent<Button> ();
			if (button == null)
				return "no button " + words[1] + "\n";
			// A refused click runs no listener and no frame, so nothing changes.
			if (!button.Click ())
				return words[1] + " is not interactable\n";
			// One frame follows a click, so whatever its listeners queued for the end of a frame,
			// such as a level load, is done before the next command.
			Engine.Frame (FrameTime);
			return "";
		case "mouse":
			// The button stays held across frames until release, unlike press.
			Input.mousePosition = new Vector3 (Number (words[1]), Number (words[2]), 0f);
			Input.mouseHeld = true;
			return "";
		case "release":
			Input.mouseHeld = false;
			return "";
		case "press":
			// Press holds the name for the one frame below, which clears it at its end, so each
			// press costs 0.02 s.
			Input.Press (words[1]);
			Engine.Frame (FrameTime);
			return "";
		case "show":
			return Show ();
		default:
			// Any unknown command, like one with no handler, prints this help.
			return "commands: wait S, click NAME, mouse X Y, release, press NAME, show\n";
		}
	}

	/// <summary>
	/// Invariant culture makes 0.5 parse the same under any locale.
	/// </summary>
	static float Number (string word) { return float.Parse (word, CultureInfo.InvariantCulture); }

	// Stands in for the screen: the scene, then a line an object.
	static string Show ()
	{
		// The chaos figure is a static, so it is printed in every scene, menus too.
		var text = new StringBuilder (FormattableString.Invariant ($"{Application.loadedLevelName}  time {Time.time:F2}  chaos {s_chaosBar.chaos:F2}\n"));
		// Objects are listed in creation order, and inactive prefabs stay hidden.
		foreach (var o in Engine.objects.Where (o => o.activeSelf)) {
			text.Append (o.name + "  " + o.tag + "  " + o.transform.position);
			// Identity is all-zero Euler angles, so only turned objects print a rotation.
			if (!o.transform.rotation.Equals (Quaternion.identity))
				text.Append ("  rotation " + o.transform.rotation.eulerAngles);
			if (o.GetComponent<s_unit> () is s_unit unit)
				text.Append ("  HP " + unit.HP);
			if (o.GetComponent<Text> () is Text label)
				text.Append ("  text '" + label.text + "'");
			if (o.GetComponent<Slider> () is Slider slider)
				text.Append (FormattableString.Invariant ($"  value {slider.value:F2}"));
			if (o.GetComponent<Button> () is Button button)
				text.Append (button.interactable ? "  button on" : "  button off");
			if (o.GetComponent<Collider> () is Collider collider)
				text.Append (collider.enabled ? "  collider on" : "  collider off");
			if (o.GetComponent<AudioSource> () is AudioSource audio)
				text.Append (audio.isPlaying ? "  playing" : "  silent");
			// values stays null until a parameter is set, so an animator that was never used
			// prints nothing.
			if (o.GetComponent<Animator> () is Animator animator && animator.values != null)
				text.Append ("  " + string.Join (" ", animator.values.Select (v => v.Key + "=" + v.Value)));
			text.Append ('\n');
		}
		return text.ToString ();
	}

	/// <summary>
	/// Each entry becomes a Button named as given, which click NAME finds; every listener passes
	/// the one shared s_MenuButtons to its action.
	/// </summary>
	static void Menu (params (string name, Action<s_MenuButtons> click)[] buttons)
	{
		var menu = Make ("Menu").AddComponent<s_MenuButtons> ();
		foreach (var (name, click) in buttons)
			Make (name).AddComponent<Button> ().onClick.AddListener (() => click (menu));
	}

	static void Level (bool testing)
	{
		// Prefabs: inactive objects of the scene, cloned by Instantiate.
		var sound = Prefab (Make ("Sound"));
		sound.AddComponent<AudioSource> ();
		sound.AddComponent<sfx_destroy> ();
		// Prefabs are built before the ones that refer to them: sound, then skeleton, then rising
		// skeleton, then humans.
		var skeleton = Monster ("Skeleton", 3, sound);
		var rising = Prefab (Make ("RisingSkeleton"));
		rising.AddComponent<s_summon> ().obj_summon = skeleton;
		var villager = Human ("Villager", 2, rising, sound);
		villager.AddComponent<s_humanVillagerAI> ();
		var warrior = Human ("Warrior", 4, rising, sound);
		warrior.AddComponent<s_humanWarriorAI> ().timeCheck = 1f;
		var knight = Human ("Knight", 6, rising, sound);
		knight.AddComponent<s_humanWarriorAI> ().timeCheck = 1f;

		// The player starts at the origin with the Monster tag and 100 HP.
		var player = Unit ("Player", "Monster", 100, "DemonLord", Vector3.zero);
		player.AddComponent<CharacterController> ();
		player.AddComponent<s_playerMove> ().moveSpeed = 6f;
		// The camera starts 20 above the origin.
		var follow = Make ("Main Camera", new Vector3 (0f, 20f, 0f)).AddComponent<s_camFollow> ();
		follow.targetObject = player;
		follow.speed = 5f;

		// Two mirrored houses at x = -10 and 10, named House1 and House2 by the sign of x.
		foreach (var x in new[] { -10f, 10f }) {
			var house = Unit (x < 0 ? "House1" : "House2", "Untagged", 10, "House", new Vector3 (x, 0f, 5f));
			house.AddComponent<Collider> ().radius = 2f;
			house.AddComponent<NavMeshObstacle> ();
			house.AddComponent<Animator> ();
			var audio = house.AddComponent<AudioSource> ();
			// No sound on Awake; once played, the clip lasts 3 s.
			audio.playOnAwake = false;
			audio.clipLength = 3f;
			house.AddComponent<s_bldgCol> ();
			var spawner = house.AddComponent<s_BldgInstate> ();
			// A misspelled field name makes GetField return null and SetValue throw, so these
			// names must match the script's private fields.
			Serialize (spawner, "objectsToInstantiate", new[] { villager, warrior, knight });
			Serialize (spawner, "instantiateOffset", new Vector3 (0f, 0f, -3f));
		}

		var bar = Make ("ChaosBar");
		bar.AddComponent<Slider> ();
		var chaosBar = bar.AddComponent<s_chaosBar> ();
		Serialize (chaosBar, "decreasing", true);
		Serialize (chaosBar, "testingMode", testing);

		var counter = Make ("Counter").AddComponent<s_Counter> ();
		counter.golemText = Make ("GolemText").AddComponent<Text> ();
		counter.dragonText = Make ("DragonText").AddComponent<Text> ();
		var clock = Make ("Clock");
		clock.AddComponent<Text> ();
		clock.AddComponent<s_TimeUI> ();

		var special = Make ("Special").AddComponent<s_Special> ();
		special.explosionCost = 15f;
		special.hasteCost = 10f;
		special.golemCost = 20f;
		special.dragonCost = 60f;
		special.obj_Skeleton = rising;
		special.obj_UndeadFX = Effect ("UndeadFX");
		special.obj_ExplosionFX = Effect ("ExplosionFX");
		special.obj_Golem = Monster ("Golem", 10, sound);
		special.obj_Dragon = Monster ("Dragon", 20, sound);
		// An active marker at (0, 0, -3), handed over as a Transform.
		special.SummonPosition = Make ("SummonPosition", new Vector3 (0f, 0f, -3f)).transform;
		// Spawns pass 0 for the spell and spells pass 0 for the creature.
		Ability ("Golem", special, counter, s_GameButtons.Specials.Spawn, s_GameButtons.Creatures.Golem, 0);
		Ability ("Dragon", special, counter, s_GameButtons.Specials.Spawn, s_GameButtons.Creatures.Dragon, 0);
		Ability ("Explosion", special, counter, s_GameButtons.Specials.Spell, 0, s_GameButtons.Spells.Explosion);
		Ability ("Undead", special, counter, s_GameButtons.Specials.Spell, 0, s_GameButtons.Spells.Undead);
		Ability ("Haste", special, counter, s_GameButtons.Specials.Spell, 0, s_GameButtons.Spells.Haste);
		Make ("ExitToMain").AddComponent<s_ExitToMain> ();
	}

	static void Ability (string name, s_Special special, s_Counter counter, s_GameButtons.Specials type, s_GameButtons.Creatures creature, s_GameButtons.Spells spell)
	{
		// The object is named name + "Button", e.g. GolemButton, the name that click and the tests
		// use.
		var o = Make (name + "Button");
		var button = o.AddComponent<Button> ();
		var ability = o.AddComponent<s_GameButtons> ();
		ability.special = special;
		ability.counter = counter;
		ability.specialType = type;
		ability.creatureSpawn = creature;
		ability.spellCast = spell;
		// type picks the method: Summon for Spawn, CastSpell for anything else; the method group
		// is bound to this ability.
		button.onClick.AddListener (type == s_GameButtons.Specials.Spawn ? ability.Summon : ability.CastSpell);
	}

	static GameObject Human (string name, int hp, GameObject rising, GameObject sound)
	{
		// Humans share Body and Unit with monsters; unitName is the object name, and the same
		// sound serves as list and death sound.
		var o = Prefab (Body (Unit (name, "Human", hp, name, Vector3.zero)));
		var col = o.AddComponent<s_humanCol> ();
		col.obj_Skeleton = rising;
		col.sfx_list = new[] { sound };
		col.sfx_death = sound;
		return o;
	}

	static GameObject Monster (string name, int hp, GameObject sound)
	{
		// Monsters are built like humans but with the Monster tag.
		var o = Prefab (Body (Unit (name, "Monster", hp, name, Vector3.zero)));
		o.AddComponent<s_monsterAI> ().timeCheck = 1f;
		o.AddComponent<s_monsterCol> ();
		o.AddComponent<s_monsterDeath> ().mySFX = sound;
		return o;
	}

	static GameObject Effect (string name)
	{
		var o = Prefab (Make (name));
		o.AddComponent<s_rotator> ().rotDirection = new Vector3 (0f, 10f, 0f);
		o.AddComponent<s_selfDestruct> ().selftime = 1f;
		return o;
	}

	static GameObject Body (GameObject o)
	{
		o.AddComponent<Collider> ();
		o.AddComponent<Rigidbody> ();
		o.AddComponent<NavMeshAgent> ();
		o.AddComponent<Animator> ();
		return o;
	}

	static GameObject Unit (string name, string tag, int hp, string unitName, Vector3 position)
	{
		var o = Make (name, position);
		o.tag = tag;
		var unit = o.AddComponent<s_unit> ();
		unit.HP = hp;
		unit.unitName = unitName;
		return o;
	}

	/// <summary>
	/// Every GameObject adds itself to Engine.objects when made, so anything made here belongs to
	/// the scene being loaded; the default position is the origin.
	/// </summary>
	static GameObject Make (string name, Vector3 position = default)
	{
		var o = new GameObject (name);
		o.transform.position = position;
		return o;
	}

	static GameObject Prefab (GameObject o)
	{
		// Inactive objects are left out of Find, frames and collisions, yet Instantiate still
		// clones them, and the clones start active.
		o.SetActive (false);
		return o;
	}

	// Sets a private [SerializeField] field, as Unity's serializer would.
	static void Serialize (object target, string field, object value)
	{
		// Only private and other non-public instance fields declared on the object's own type are
		// found.
		target.GetType ().GetField (field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue (target, value);
	}
}
