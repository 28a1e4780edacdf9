/*
 * Drives the bike select scene, level 1, through the host: taps, named button presses, keys and
 * waits. Every test begins with Open, which restarts the host, writes the prefs the test needs,
 * loads the level and runs one frame. Open can also call BikeSelect.ModeSelection directly, so a
 * test can skip the mode panels. Assertions then read prefs, scene objects, the BikeSelect
 * AudioSource, the Ads call list and the screen text. The screen text is the host's lines joined
 * by newlines, so checks match substrings such as "Button play_" or "Texture title_locked2".
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BikeSelectTests
{
	static List<string> AdsCalls() { return GameObject.Find("Ads").GetComponent<Ads>().calls; }
	static string Screen() { return string.Join("\n", Host.ScreenLines()); }
	static AudioSource Sound() { return GameObject.Find("BikeSelect").GetComponent<AudioSource>(); }

	/// <summary>Scene 1 loaded, with these prefs; mode set (panels closed) unless null.</summary>
	static void Open(int? mode, params (string key, int value)[] prefs)
	{
		Host.Start(null);
		foreach (var p in prefs) PlayerPrefs.SetInt(p.key, p.value);
		Application.LoadLevel(1);
		Host.Frame();
		// The mode is set by calling ModeSelection, not through the panel buttons. The tests then
		// show that mode 0 plays GamePlay at once, while modes 1 and 2 page through help first.
		if (mode.HasValue) GameObject.Find("BikeSelect").GetComponent<BikeSelect>().ModeSelection(mode.Value);
	}

	[Fact]
	public void OpeningUnlocksTheFreeBikesSlidesTheChosenOneInAndPlaysSound()
	{
		Open(null, ("Bike_Num", 1));
		Assert.Equal(1, PlayerPrefs.GetInt("BikeLock0"));
		Assert.Equal(1, PlayerPrefs.GetInt("BikeLock1"));
		// Nothing plays right after the first frame. By 1.1 s the selectBike_ clip and the bgMusic
		// source are both playing.
		Assert.False(Sound().isPlaying);
		Host.Wait(1.1f);
		Assert.Equal("selectBike_", Sound().clip.name);
		Assert.True(Sound().isPlaying);
		Assert.True(GameObject.Find("bgMusic").GetComponent<AudioSource>().isPlaying);
		// At 1.1 s the chosen bike is still sliding in from positive x. Three seconds later it
		// rests at (0.4, 1, -7), compared through ToString rather than exact float equality.
		Assert.InRange(GameObject.Find("bike1").transform.position.x, 1, 9);
		Host.Wait(3);
		Assert.Equal(new Vector3(0.4f, 1, -7).ToString(), GameObject.Find("bike1").transform.position.ToString());
		Assert.Equal(new[] { "ShowBanner", "LogScreen BikeSelect" }, AdsCalls().Skip(3));
		Assert.Empty(GUI.drawn);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ModePanelsStoreTheModeAndGoBack()
	{
		Open(null);
		Assert.True(Host.Press("vr"));
		Host.Key(KeyCode.Escape);
		Assert.True(GameObject.Find("ModePanel"));
		Assert.False(GameObject.Find("VRPanel"));
		Assert.Equal(1, Application.loadedLevel);
		Host.Press("vr");
		Host.Press("gamepad");
		Assert.Equal(2, PlayerPrefs.GetInt("mode"));
		Assert.False(GameObject.Find("ModePanel") || GameObject.Find("VRPanel"));

		Open(null);
		Host.Press("normal");
		Assert.Equal(0, PlayerPrefs.GetInt("mode"));
		Assert.Contains("Button play_", Screen());
		// Once the mode is stored, a tap at (100, 750) reopens the VR panel. After headset, the
		// first Escape leaves that panel open, the next returns to the mode panel, and a third
		// leaves for level 0 one frame later.
		Host.Tap(100, 750);
		Assert.True(GameObject.Find("VRPanel"));
		Host.Press("headset");
		Host.Key(KeyCode.Escape);
		Assert.True(GameObject.Find("VRPanel"));
		Host.Key(KeyCode.Escape);
		Assert.True(GameObject.Find("ModePanel"));
		Host.Key(KeyCode.Escape);
		Host.Frame();
		Assert.Equal(0, Application.loadedLevel);

		Open(null);
		Host.Press("back");
		// The back button acts with a delay: the level is still 1 at 0.4 s and 0 by 0.6 s.
		Host.Wait(0.4f);
		Assert.Equal(1, Application.loadedLevel);
		Host.Wait(0.2f);
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void ArrowsBrowseTheBikesWithinTheList()
	{
		Open(0);
		Host.Frame();
		Assert.DoesNotContain("Button left_", Screen());
		Host.Tap(1150, 400);
		Assert.Equal(1, PlayerPrefs.GetInt("Bike_Num"));
		Host.Wait(4);
		// After the right arrow, bike0 has slid out to x -10 and bike1 sits at 0.4, the same rest
		// spot the opening test checks.
		Assert.Equal(-10, GameObject.Find("bike0").transform.position.x, 2);
		Assert.Equal(0.4f, GameObject.Find("bike1").transform.position.x, 2);
		Assert.Contains("Button left_", Screen());
		Host.Tap(1150, 400);
		Assert.Equal(2, PlayerPrefs.GetInt("Bike_Num"));
		// Bike 2 is the last one, so the right arrow goes there, just as the left one is absent at
		// bike 0.
		Assert.DoesNotContain("Button right_", Screen());
		Host.Tap(120, 400);
		Assert.Equal(1, PlayerPrefs.GetInt("Bike_Num"));
	}

	[Fact]
	public void BuyingTakesCashAboveThePriceOnly()
	{
		Open(0, ("Bike_Num", 2), ("Cash", 5000));
		Host.Frame();
		Assert.Contains("Texture title_locked2", Screen());
		Host.Tap(1170, 750);
		// At 5000 cash nothing is bought. At 5001 the purchase goes through and leaves 1 (5001 -
		// 5000), so the price is 5000 and cash must be strictly above it.
		Assert.Equal(5000, PlayerPrefs.GetInt("Cash"));
		Assert.Equal(0, PlayerPrefs.GetInt("BikeLock2"));
		Assert.Equal("buzz_", Sound().clip.name);
		Assert.Equal("LogScreen Buy", AdsCalls().Last());
		PlayerPrefs.SetInt("Cash", 5001);
		Host.Tap(1170, 750);
		Assert.Equal(1, PlayerPrefs.GetInt("Cash"));
		Assert.Equal(1, PlayerPrefs.GetInt("BikeLock2"));
		Assert.Contains("Texture title_unlocked2", Screen());
	}

	[Fact]
	public void PlayInPhoneModeLoadsTheRide()
	{
		Open(0);
		Host.Tap(1170, 750);
		Assert.False(GameObject.Find("bgMusic").GetComponent<AudioSource>().isPlaying);
		Assert.Contains("Texture loading_ ", Screen());
		// Beyond the first three recorded calls, the first one that is neither ShowBanner nor a
		// Log call is the banner being hidden.
		Assert.Equal("HideAdmobbanner", AdsCalls().Skip(3).First(c => c != "ShowBanner" && !c.StartsWith("Log")));
		Host.Wait(0.4f);
		Assert.Equal("BikeSelect", Application.loadedLevelName);
		Host.Wait(0.1f);
		Assert.Equal("GamePlay", Application.loadedLevelName);
	}

	[Fact]
	public void HeadsetModesPageThroughHelpBeforeTheRide()
	{
		Open(1);
		Host.Tap(1170, 750);
		Assert.Contains("Texture help_tex0", Screen());
		Host.Tap(1170, 750);
		Assert.Contains("Texture help_tex1", Screen());
		Host.Tap(100, 750);
		Assert.Contains("Texture help_tex0", Screen());
		Host.Tap(1100, 50);
		Assert.Equal(1, PlayerPrefs.GetInt("Help"));
		Host.Tap(1100, 50);
		Assert.Equal(0, PlayerPrefs.GetInt("Help"));
		Host.Tap(1170, 750);
		Host.Tap(1170, 750);
		Assert.Contains("Button play_", Screen());
		Host.Tap(1170, 750);
		Host.Wait(0.5f);
		Assert.Equal("GamePlayVR", Application.loadedLevelName);

		// Help 1 does not skip the gamepad help. Gamepad mode reads its own Help_gamepad pref, and
		// with that set the play tap goes straight to GamePlayVR.
		Open(2, ("Help", 1));
		Host.Tap(1170, 750);
		Assert.Contains("Texture help_tex_gamepad0", Screen());
		Open(2, ("Help_gamepad", 1));
		Host.Tap(1170, 750);
		Host.Wait(0.5f);
		Assert.Equal("GamePlayVR", Application.loadedLevelName);
	}

	[Fact]
	public void RoadSegmentsSlideAndThePassedOneSnapsAhead()
	{
		Open(null);
		Host.Wait(1);
		// The road pieces move toward negative x, about 20 units a second judging by road1 going
		// from roughly 103 to roughly 0. By then road0 has jumped back out ahead to about 120.
		Assert.InRange(GameObject.Find("road1").transform.position.x, 102, 105);
		Host.Wait(5.3f);
		Assert.InRange(GameObject.Find("road0").transform.position.x, 118, 124);
		Assert.InRange(GameObject.Find("road1").transform.position.x, -4, 0.02f);
	}
}
