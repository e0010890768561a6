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
		var golem = Engine.objects.First (o => o.name == "Golem");
		Object.Instantiate (golem, Vector3.zero, Quaternion.identity);
		Object.Instantiate (golem, Vector3.zero, Quaternion.identity);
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
}
