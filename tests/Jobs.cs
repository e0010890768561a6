// One short test a job of the game, driven through the start's scenes and frame loop.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Every test shares the engine's statics (Engine.objects, Input, Time, the s_ statics), which is
/// why the assembly turns off parallel runs and each test begins with Start or Play.
/// </summary>
public class Jobs
{
	// A fresh start, as a new process would have it.
	static void Start (bool testing = false)
	{
		// Neither Game.Start nor Engine.Load resets these, so a Quit or held mouse would carry
		// over from an earlier test; Time.time is never reset either, so tests go by elapsed time.
		Engine.quit = false;
		Input.mouseHeld = false;
		s_Counter.skeletonValue = 0;
		Game.Start (testing);
	}

	/// <summary>
	/// The click's frame loads Level only at its end, so the level's behaviours have not yet had
	/// Awake, Start or Update when Play returns.
	/// </summary>
	static void Play (bool testing = false)
	{
		Start (testing);
		Game.Do ("click Play");
	}

	static GameObject Find (string name) { return GameObject.Find (name); }
	static string Text (string name) { return Find (name).GetComponent<Text> ().text; }
	static s_unit Unit (GameObject o) { return o.GetComponent<s_unit> (); }
	static bool Usable (string name) { return Find (name).GetComponent<Button> ().interactable; }
	/// <summary>
	/// Each press is its own frame, so Press ("Z", 10) spans ten frames, 0.2 s.
	/// </summary>
	static void Press (string key, int times) { for (int i = 0; i < times; i++) Game.Do ("press " + key); }

	// A clone of one of the level's prefabs, as the scripts make them.
	static GameObject Spawn (string prefab, float x, float z)
	{
		// First searches inactive objects too and finds the prefab, since clones end in (Clone);
		// Instantiate wakes the clone at once, before any frame.
		return (GameObject)Object.Instantiate (Engine.objects.First (o => o.name == prefab), new Vector3 (x, 0f, z), Quaternion.identity);
	}

	[Fact]
	public void MenuPlayLoadsTheLevelAndQuitEnds ()
	{
		Start ();
		Game.Do ("click Play");
		Assert.Equal ("Level", Application.loadedLevelName);
		// Start again rebuilds the menu, because the first click left the level loaded.
		Start ();
		Game.Do ("click Quit");
		Assert.True (Engine.quit);
	}

	[Fact]
	public void CancelReturnsToTheMenu ()
	{
		Play ();
		Game.Do ("press Cancel");
		Assert.Equal ("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void PlayerWalksTowardTheHeldMouseAtItsHeight ()
	{
		Play ();
		// 100 px right of and above the centre is a 45 degree heading; one held second at speed 6
		// should bring x and z to 6/√2 ≈ 4.24, and the released second must add nothing and keep y
		// at 0.
		Game.Do ($"mouse {Screen.width / 2 + 100} {Screen.height / 2 + 100}");
		Game.Do ("wait 1");
		Game.Do ("release");
		Game.Do ("wait 1");
		var at = Find ("Player").transform.position;
		Assert.Equal (6f / System.MathF.Sqrt (2f), at.x, 1);
		Assert.Equal (6f / System.MathF.Sqrt (2f), at.z, 1);
		Assert.Equal (0f, at.y);
	}

	[Fact]
	public void CameraFollowsOnTheGroundAtItsHeight ()
	{
		Play ();
		// The mouse at the right edge steers along +x; the camera lags, stays at height 20, and
		// two seconds after release matches the player's x to one decimal place.
		Game.Do ($"mouse {Screen.width} {Screen.height / 2}");
		Game.Do ("wait 1");
		var camera = Find ("Main Camera").transform.position;
		Assert.InRange (camera.x, 4f, 5.9f);
		Assert.Equal (20f, camera.y);
		Game.Do ("release");
		Game.Do ("wait 2");
		Assert.Equal (Find ("Player").transform.position.x, Find ("Main Camera").transform.position.x, 1);
	}

	[Fact]
	public void ChaosDrainsRisesWithZCapsAndEndsTheGameBelowZero ()
	{
		Play ();
		Game.Do ("wait 1");
		Assert.Equal (49f, s_chaosBar.chaos, 1);
		Game.Do ("press Z");
		Assert.True (s_chaosBar.chaos < 49f, "Z adds nothing outside testing mode");

		Play (testing: true);
		Game.Do ("wait 1");
		Game.Do ("press Z");
		// 53.98 is 49 + 5 - 0.02: one second took chaos from 50 to 49, so these figures count 0.02
		// of drain for every 0.02 s frame.
		Assert.Equal (53.98f, s_chaosBar.chaos, 1);
		Press ("Z", 10);
		Assert.Equal (100f, Find ("ChaosBar").GetComponent<Slider> ().value);
		// Set just above zero, chaos goes below it in the next frame, and the two frames let the
		// queued GameOver load happen.
		s_chaosBar.chaos = 0.01f;
		Game.Do ("wait 0.04");
		Assert.Equal ("GameOver", Application.loadedLevelName);
		Game.Do ("click MainMenu");
		Assert.Equal ("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void CounterShowsTotalsAtEachRecount ()
	{
		Play ();
		Game.Do ("wait 0.1");
		Assert.Equal ("0", Text ("GolemText"));
		// Spawned between frames, the golems show up only at a recount: still 0 after one second,
		// 2 after the next.
		Spawn ("Golem", 0f, 0f);
		Spawn ("Golem", 0f, 0f);
		Game.Do ("wait 1");
		Assert.Equal ("0", Text ("GolemText"));
		Game.Do ("wait 1");
		Assert.Equal ("2", Text ("GolemText"));
		Assert.Equal ("0", Text ("DragonText"));
	}

	[Fact]
	public void ClockShowsMinutesAndSeconds ()
	{
		// Two seconds in the menu first, so the clock must count from the level's start and not
		// from Time.time.
		Start ();
		Game.Do ("wait 2");
		Game.Do ("click Play");
		Game.Do ("wait 1.1");
		Assert.Equal ("00:01", Text ("Clock"));
	}

	[Fact]
	public void AbilityButtonsWaitForCooldownAndChaos ()
	{
		string[] all = { "GolemButton", "DragonButton", "ExplosionButton", "UndeadButton", "HasteButton" };
		Play (testing: true);
		// At 1.9 s nothing is usable; at 2.1 s all but Dragon are, whose cost of 60 is above the
		// chaos then held.
		Game.Do ("wait 1.9");
		Assert.DoesNotContain (all, Usable);
		Game.Do ("wait 0.2");
		Assert.Equal (new[] { true, false, true, true, true }, all.Select (Usable));
		float chaos = s_chaosBar.chaos;
		// A refused click runs no frame, so chaos must be exactly as before.
		Assert.Equal ("DragonButton is not interactable\n", Game.Do ("click DragonButton"));
		Assert.Equal (chaos, s_chaosBar.chaos);
		// Three Z presses lift chaos above Dragon's 60.
		Press ("Z", 3);
		Assert.True (Usable ("DragonButton"));
		Game.Do ("click HasteButton");
		Game.Do ("wait 1.9");
		Assert.False (Usable ("HasteButton"));
		Game.Do ("wait 0.2");
		Assert.True (Usable ("HasteButton"));
	}

	// In the level, clicks a spell with a human 5 from the player and a villager 15 away.
	static (GameObject near, GameObject far, float cost) CastBeside (string human, string button)
	{
		Play ();
		Game.Do ("wait 2.1");
		var near = Spawn (human, 5f, 0f);
		var far = Spawn ("Villager", 0f, 15f);
		float chaos = s_chaosBar.chaos;
		Game.Do ("click " + button);
		return (near, far, chaos - s_chaosBar.chaos);
	}

	[Fact]
	public void SummonsPayChaosAndStopAtTheLimits ()
	{
		Play (testing: true);
		Game.Do ("wait 2.1");
		float chaos = s_chaosBar.chaos;
		Game.Do ("click GolemButton");
		Assert.Equal (chaos - 20.02f, s_chaosBar.chaos, 2);
		Assert.Equal ("1", Text ("GolemText"));
		Assert.True (Vector3.Distance (Find ("Golem(Clone)").transform.position, Find ("SummonPosition").transform.position) < 0.1f);
		for (int i = 0; i < 9; i++)
			Spawn ("Golem", 0f, -3f);
		Press ("Z", 4);
		Game.Do ("wait 2.1");
		chaos = s_chaosBar.chaos;
		Game.Do ("click GolemButton");
		Assert.Equal (chaos - 0.02f, s_chaosBar.chaos, 2);
		Assert.Equal ("10", Text ("GolemText"));

		Press ("Z", 4);
		Game.Do ("click DragonButton");
		Assert.Equal ("1", Text ("DragonText"));
		Press ("Z", 12);
		Game.Do ("wait 2.1");
		chaos = s_chaosBar.chaos;
		Game.Do ("click DragonButton");
		Assert.Equal (chaos - 0.02f, s_chaosBar.chaos, 2);
		Assert.Single (GameObject.FindGameObjectsWithTag ("Monster"), o => o.name == "Dragon(Clone)");
	}

	[Fact]
	public void ExplosionRemovesNearHumansWithoutReward ()
	{
		var (near, far, cost) = CastBeside ("Knight", "ExplosionButton");
		// near == null goes through Object's overloaded ==, true once the end of a frame has
		// destroyed it; Assert.Null would compare the bare reference.
		Assert.True (near == null);
		Assert.False (far == null);
		Assert.Null (Find ("RisingSkeleton(Clone)"));
		Assert.Equal (15.02f, cost, 2);
		Assert.Equal (Find ("Player").transform.position, Find ("ExplosionFX(Clone)").transform.position);
	}

	[Fact]
	public void UndeadRaisesSkeletonsFromNearHumans ()
	{
		var (near, far, cost) = CastBeside ("Villager", "UndeadButton");
		Assert.True (near == null);
		Assert.False (far == null);
		Assert.Equal (10.02f, cost, 2);
		// The rising skeleton takes the near human's place, and within 0.3 s it has given way to a
		// real skeleton.
		Assert.Equal (new Vector3 (5f, 0f, 0f), Find ("RisingSkeleton(Clone)").transform.position);
		Assert.Null (Find ("Skeleton(Clone)"));
		Game.Do ("wait 0.3");
		Assert.NotNull (Find ("Skeleton(Clone)"));
	}

	[Fact]
	public void HasteSpeedsThePlayerAndLocksSpellsForFiveSeconds ()
	{
		Play ();
		Game.Do ("wait 2.1");
		var move = Find ("Player").GetComponent<s_playerMove> ();
		Game.Do ("click HasteButton");
		// Haste takes speed from 6 to 9; a spell cast during it only drains, and speed is back to
		// 6 between 4.9 and 5.1 s.
		Assert.Equal (9f, move.moveSpeed);
		var villager = Spawn ("Villager", 5f, 0f);
		float chaos = s_chaosBar.chaos;
		Game.Do ("click ExplosionButton");
		Assert.False (villager == null);
		Assert.Equal (chaos - 0.02f, s_chaosBar.chaos, 2);
		Game.Do ("wait 4.9");
		Assert.Equal (9f, move.moveSpeed);
		Game.Do ("wait 0.2");
		Assert.Equal (6f, move.moveSpeed);
	}

	[Fact]
	public void BuildingsSpawnHumansOnlyWhileStanding ()
	{
		Play ();
		// No humans by 1.9 s and at least two by 10.1 s; with both houses at 0 HP, the humans ten
		// seconds later must be a subset of those.
		Game.Do ("wait 1.9");
		Assert.Empty (GameObject.FindGameObjectsWithTag ("Human"));
		Game.Do ("wait 8.2");
		var spawned = GameObject.FindGameObjectsWithTag ("Human");
		Assert.True (spawned.Length >= 2);
		Unit (Find ("House1")).HP = 0;
		Unit (Find ("House2")).HP = 0;
		Game.Do ("wait 10");
		Assert.Subset (spawned.ToHashSet (), GameObject.FindGameObjectsWithTag ("Human").ToHashSet ());
	}

	[Fact]
	public void BuildingsBurnUnderMonstersAndHealWhenThePlayerLeaves ()
	{
		Play ();
		Game.Do ("wait 0.1");
		var house = Find ("House2");
		// Skeletons at (10, 0, 3) are 2 from House2 at (10, 0, 5), under 2 + 0.5 of radii, so all
		// ten touch it in the next frames.
		for (int i = 0; i < 10; i++)
			Spawn ("Skeleton", 10f, 3f);
		Game.Do ("wait 0.04");
		Assert.Equal (0, Unit (house).HP);
		Assert.False (house.GetComponent<Collider> ().enabled);
		Assert.False (house.GetComponent<NavMeshObstacle> ().enabled);
		Assert.True (house.GetComponent<AudioSource> ().isPlaying);
		Assert.Equal ("True", house.GetComponent<Animator> ().values["burning"]);
		// The mouse at the left edge walks the player away, after which the house is back to 10 HP
		// and silent.
		Game.Do ($"mouse 0 {Screen.height / 2}");
		Game.Do ("wait 1");
		Assert.Equal (10, Unit (house).HP);
		Assert.True (house.GetComponent<Collider> ().enabled);
		Assert.False (house.GetComponent<AudioSource> ().isPlaying);
	}

	[Fact]
	public void MonsterHitsHumanWhoStrikesBackOrDiesForChaos ()
	{
		Play ();
		Game.Do ("wait 0.1");
		var warrior = Spawn ("Warrior", 0f, -20f);
		// 0.5 apart, under the 1.0 of two radii, so they touch in the first frame: warrior 4 to 2,
		// golem 10 to 6.
		var golem = Spawn ("Golem", 0.5f, -20f);
		Game.Do ("wait 0.02");
		Assert.Equal (2, Unit (warrior).HP);
		Assert.Equal (6, Unit (golem).HP);
		Assert.Equal ("set", golem.GetComponent<Animator> ().values["Atk"]);
		Game.Do ("wait 0.2");
		Assert.True (warrior.transform.position.x < -1f, "knocked back");

		float chaos = s_chaosBar.chaos;
		var villager = Spawn ("Villager", 20f, -20f);
		Spawn ("Golem", 20.5f, -20f);
		Game.Do ("wait 0.02");
		Assert.True (villager == null);
		// 4.98 is the villager's 5 of chaos less one frame's drain.
		Assert.Equal (chaos + 4.98f, s_chaosBar.chaos, 2);
		Assert.NotNull (Find ("RisingSkeleton(Clone)"));

		s_Counter.skeletonValue = s_Counter.skelLimit;
		// Set to the limit, the count allows no more rising skeletons; the assertion also needs
		// the earlier one gone within this second.
		Game.Do ("wait 1");
		Spawn ("Villager", 40f, -20f);
		Spawn ("Golem", 40.5f, -20f);
		Game.Do ("wait 0.02");
		Assert.Null (Find ("RisingSkeleton(Clone)"));
	}

	[Fact]
	public void VillagersWanderToRandomPoints ()
	{
		Play ();
		var villager = Spawn ("Villager", 0f, -20f);
		var ai = villager.GetComponent<s_humanVillagerAI> ();
		var target = ai.targetPos;
		Assert.InRange (target.magnitude, 10f, 100f);
		Game.Do ("wait 1");
		// After one second the villager is 3.5 nearer its target, the default agent speed.
		Assert.Equal (Vector3.Distance (new Vector3 (0f, 0f, -20f), target) - 3.5f, Vector3.Distance (villager.transform.position, target), 1);
		villager.transform.position = target;
		Game.Do ("wait 0.02");
		Assert.NotEqual (target, ai.targetPos);
	}

	[Fact]
	public void WarriorsHuntMonstersWithin35 ()
	{
		Play ();
		var warrior = Spawn ("Warrior", 20f, 0f);
		var knight = Spawn ("Knight", 40f, 0f);
		Game.Do ("wait 1");
		// The warrior 20 from the player walks 3.5 toward it; the knight at 40 is beyond 35 and
		// stays.
		Assert.Equal (16.5f, warrior.transform.position.x, 1);
		Assert.Equal (40f, knight.transform.position.x);
	}

	[Fact]
	public void MonstersHuntNearHumansAndRegroupAtThePlayer ()
	{
		Play ();
		Game.Do ("wait 0.02");
		var hunter = Spawn ("Golem", 0f, -3f);
		Spawn ("Knight", 0f, -7f);
		var straggler = Spawn ("Golem", 0f, 20f);
		// No frame has run since the spawns, so the 2 comes from the Awake calls that Instantiate
		// makes.
		Assert.Equal (2, s_Counter.golemValue);
		Game.Do ("wait 0.2");
		Assert.True (hunter.transform.position.z < -3f);
		// The straggler walks 3.5 × 0.2 = 0.7 toward the player, from 20 to 19.3.
		Assert.Equal (19.3f, straggler.transform.position.z, 1);
	}

	[Fact]
	public void DeadMonsterLeavesASoundAndLowersItsCounter ()
	{
		Play ();
		Game.Do ("wait 2.1");
		Game.Do ("click GolemButton");
		var golem = Find ("Golem(Clone)");
		var at = golem.transform.position;
		// A knight on each side, 0.5 away; golemValue drops at once, but the text waits for the
		// next recount.
		Spawn ("Knight", at.x + 0.5f, at.z);
		Spawn ("Knight", at.x - 0.5f, at.z);
		Game.Do ("wait 0.04");
		Assert.True (golem == null);
		Assert.Equal (0, s_Counter.golemValue);
		Assert.NotNull (Find ("Sound(Clone)"));
		Assert.Equal ("1", Text ("GolemText"));
		Game.Do ("wait 2");
		Assert.Equal ("0", Text ("GolemText"));
	}

	[Fact]
	public void EffectsSpinAndEndAndSoundsGoWhenDone ()
	{
		Play ();
		Game.Do ("wait 2.1");
		Game.Do ("click ExplosionButton");
		var effect = Find ("ExplosionFX(Clone)");
		Assert.Equal (10f, effect.transform.rotation.eulerAngles.y);
		var sound = Spawn ("Sound", 0f, 30f);
		Game.Do ("wait 0.9");
		// One rotation in the click frame and 45 more in 0.9 s make 46 × 10 = 460, kept as 460 %
		// 360 = 100.
		Assert.Equal (100f, effect.transform.rotation.eulerAngles.y);
		Assert.True (sound.GetComponent<AudioSource> ().isPlaying);
		Game.Do ("wait 0.2");
		Assert.True (effect == null);
		Assert.True (sound == null);
	}
}
