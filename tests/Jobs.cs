// One short test a job of ../shared/design.md, driven through the start's scenes and frame loop.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class Jobs
{
	// A fresh start, as a new process would have it.
	static void Start (bool testing = false)
	{
		Engine.quit = false;
		Input.mouseHeld = false;
		s_Counter.skeletonValue = 0;
		Game.Start (testing);
	}

	static void Play (bool testing = false)
	{
		Start (testing);
		Game.Do ("click Play");
	}

	static GameObject Find (string name) { return GameObject.Find (name); }
	static string Text (string name) { return Find (name).GetComponent<Text> ().text; }
	static bool Usable (string name) { return Find (name).GetComponent<Button> ().interactable; }
	static void Press (string key, int times) { for (int i = 0; i < times; i++) Game.Do ("press " + key); }

	// A clone of one of the level's prefabs, as the scripts make them.
	static GameObject Spawn (string prefab, float x, float z)
	{
		return (GameObject)Object.Instantiate (Engine.objects.First (o => o.name == prefab), new Vector3 (x, 0f, z), Quaternion.identity);
	}

	[Fact]
	public void MenuPlayLoadsTheLevelAndQuitEnds ()
	{
		Start ();
		Game.Do ("click Play");
		Assert.Equal ("Level", Application.loadedLevelName);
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
		Assert.Equal (53.98f, s_chaosBar.chaos, 1);
		Press ("Z", 10);
		Assert.Equal (100f, Find ("ChaosBar").GetComponent<Slider> ().value);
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
		Play ();
		Game.Do ("wait 1");
		Assert.Equal ($"{(int)(Time.time / 60):00}:{(int)(Time.time % 60):00}", Text ("Clock"));
	}

	[Fact]
	public void AbilityButtonsWaitForCooldownAndChaos ()
	{
		string[] all = { "GolemButton", "DragonButton", "ExplosionButton", "UndeadButton", "HasteButton" };
		Play (testing: true);
		Game.Do ("wait 1.9");
		Assert.DoesNotContain (all, Usable);
		Game.Do ("wait 0.2");
		Assert.Equal (new[] { true, false, true, true, true }, all.Select (Usable));
		float chaos = s_chaosBar.chaos;
		Assert.Equal ("DragonButton is not interactable\n", Game.Do ("click DragonButton"));
		Assert.Equal (chaos, s_chaosBar.chaos);
		Press ("Z", 3);
		Assert.True (Usable ("DragonButton"));
		Game.Do ("click HasteButton");
		Game.Do ("wait 1.9");
		Assert.False (Usable ("HasteButton"));
		Game.Do ("wait 0.2");
		Assert.True (Usable ("HasteButton"));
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
		Play ();
		Game.Do ("wait 2.1");
		var near = Spawn ("Knight", 5f, 0f);
		var far = Spawn ("Villager", 0f, 15f);
		float chaos = s_chaosBar.chaos;
		Game.Do ("click ExplosionButton");
		Assert.True (near == null);
		Assert.False (far == null);
		Assert.Null (Find ("RisingSkeleton(Clone)"));
		Assert.Equal (chaos - 15.02f, s_chaosBar.chaos, 2);
		Assert.Equal (Find ("Player").transform.position, Find ("ExplosionFX(Clone)").transform.position);
	}

	[Fact]
	public void UndeadRaisesSkeletonsFromNearHumans ()
	{
		Play ();
		Game.Do ("wait 2.1");
		var near = Spawn ("Villager", 5f, 0f);
		var far = Spawn ("Villager", 0f, 15f);
		float chaos = s_chaosBar.chaos;
		Game.Do ("click UndeadButton");
		Assert.True (near == null);
		Assert.False (far == null);
		Assert.Equal (chaos - 10.02f, s_chaosBar.chaos, 2);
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
}
