/*
 * The main menu is started with Host.Start(null) and driven by taps at screen pixels and Escape
 * keys. Checks cover music, the ad-service calls recorded in Ads.calls, the GUI lines from
 * Host.ScreenLines, and PlayerPrefs. The helpers find shared objects by their scene names. The
 * last test lets the menu run for 20 s and checks the looping background road, bike and traffic.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MainMenuTests
{
	static List<string> AdsCalls() { return GameObject.Find("Ads").GetComponent<Ads>().calls; }
	static AudioSource Music() { return GameObject.Find("bgMusic").GetComponent<AudioSource>(); }
	static string Screen() { return string.Join("\n", Host.ScreenLines()); }

	[Fact]
	public void MenuOpensWithMusicAdsAndItsButtons()
	{
		Host.Start(null);
		// The high score is set after start, yet the label shows it, so the label reads the pref
		// when drawn and rounds it: 12.6 shows as "13".
		PlayerPrefs.SetFloat("HighScore", 12.6f);
		Host.Wait(0.1f);
		Assert.True(Music().isPlaying);
		Assert.Equal(new[] { "ShowBanner", "HideNativeAd", "LogScreen MainMenu" }, AdsCalls());
		string screen = Screen();
		Assert.Contains("scene: MainMenu", screen);
		Assert.Contains("Label \"13\" [20,686,220,94]", screen);
		Assert.Contains("Button policy_", screen);
		Assert.Contains("Button Sound_ ", screen);
		Assert.Contains("Button play_", screen);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PlayShowsTheLoadingBarThenLoadsBikeSelection()
	{
		Host.Start(null);
		// Tapping play plays the click clip and hides AdButton at once. The progress bar shows by
		// 1 s, the interstitial load call comes between 1 s and 2.1 s, and the level changes from
		// 0 to 1 between 4.9 s and 5.2 s.
		Host.Tap(640, 597);
		AudioSource click = GameObject.Find("MainUi").GetComponent<AudioSource>();
		Assert.True(click.isPlaying);
		Assert.Equal("sound_clip", click.clip.name);
		Assert.False(GameObject.Find("AdButton"));
		Host.Wait(1);
		Assert.Contains("Texture p1_progressBarFull", Screen());
		Assert.DoesNotContain("AdmobInterstital_Loading", AdsCalls());
		Host.Wait(1.1f);
		Assert.Contains("AdmobInterstital_Loading", AdsCalls());
		Host.Wait(2.8f);
		Assert.Equal(0, Application.loadedLevel);
		Host.Wait(0.3f);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SoundButtonTurnsTheMusicOffAndOn()
	{
		Host.Start(null);
		Host.Tap(1220, 740);
		// A Sound value of 1 means muted: the music stops and the off button is drawn; 0 turns
		// both music and the click sound back on.
		Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
		Assert.False(Music().isPlaying);
		Assert.Contains("Button Sound_off", Screen());
		Host.Tap(1220, 740);
		Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
		Assert.True(Music().isPlaying);
		Assert.True(GameObject.Find("MainUi").GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void PolicyCanvasHidesTheMenuUntilClosed()
	{
		Host.Start(null);
		Host.Tap(1230, 60);
		Assert.True(GameObject.Find("PolicyCanvas"));
		Assert.Contains("LogEvent Policy Button", AdsCalls());
		// While the policy canvas is open the menu GUI draws nothing; either Escape or its close
		// button must bring the menu back.
		Assert.Empty(GUI.drawn);
		Host.Key(KeyCode.Escape);
		Assert.False(GameObject.Find("PolicyCanvas"));
		Assert.Contains("Button play_", Screen());
		Host.Tap(1230, 60);
		Assert.True(Host.Press("close"));
		Assert.False(GameObject.Find("PolicyCanvas"));
		Assert.Contains("Button play_", Screen());
	}

	[Fact]
	public void QuitDialogClosesOnNoOrEscapeAndQuitsOnYes()
	{
		Host.Start(null);
		Host.Key(KeyCode.Escape);
		// Skip(3) passes over the three start-up calls, so the first Escape must add exactly the
		// native-ad and banner-hide calls.
		Assert.Equal(new[] { "ShowNativeAd", "HideAdmobbanner" }, AdsCalls().Skip(3));
		Assert.Contains("Button yes_", Screen());
		// This tap is the dialog's "no" at (1070, 540), which reverses those two ad calls; "yes"
		// at (850, 540) requests quit.
		Host.Tap(1070, 540);
		Assert.Equal(new[] { "HideNativeAd", "ShowBanner" }, AdsCalls().Skip(5));
		Assert.Contains("Button play_", Screen());
		// The first Escape opens the dialog and the second closes it, leaving the menu.
		Host.Key(KeyCode.Escape);
		Host.Key(KeyCode.Escape);
		Assert.Contains("Button play_", Screen());
		Host.Key(KeyCode.Escape);
		Host.Tap(850, 540);
		Assert.True(Engine.quitRequested);
	}

	[Fact]
	public void RemoveAdsIsRefusedUnpaidAndHidesTheButtonOncePaid()
	{
		Host.Start(null);
		Assert.True(Host.Press("AdButton"));
		Assert.Equal(0, PlayerPrefs.GetInt("removeAds"));
		Assert.True(GameObject.Find("AdButton"));
		// The first press is refused while unpaid; after the handler is set to answer paid, the
		// same press sets removeAds to 1 and the button is gone within 0.1 s.
		GameObject.Find("PurchaseHandler").GetComponent<PurchaseHandler>().AnswerPaidInTest();
		Assert.True(Host.Press("AdButton"));
		Assert.Equal(1, PlayerPrefs.GetInt("removeAds"));
		Host.Wait(0.1f);
		Assert.False(GameObject.Find("AdButton"));
	}

	[Fact]
	public void BackgroundRoadBikeAndTrafficKeepGoing()
	{
		Host.Start(null);
		GameObject bike = GameObject.Find("MenuBike"), cam = GameObject.Find("Main Camera");
		var seen = new List<string>();
		for (int s = 0; s < 20; s++)
		{
			Host.Wait(1);
			foreach (GameObject car in Engine.Scene().Where(g => g.name.StartsWith("Car") && g.name.EndsWith("(Clone)")))
				if (!seen.Contains(car.GetHashCode() + car.name)) seen.Add(car.GetHashCode() + car.name);
		}
		// After 20 s the bike is near z 600, with the camera 4–8 behind it.
		Assert.InRange(bike.transform.position.z, 599, 602);
		Assert.InRange(bike.transform.position.z - cam.transform.position.z, 4, 8);
		var roads = Engine.Scene().Where(g => g.name.StartsWith("road")).Select(g => g.transform.position.z).ToList();
		Assert.Contains(roads, z => z > cam.transform.position.z + 10);
		// Road pieces must reach past the camera yet none may lie more than 150 behind it, and the
		// scene's starting piece, "road", is gone.
		Assert.DoesNotContain(roads, z => z < cam.transform.position.z - 150);
		Assert.False(GameObject.Find("road"));
		Assert.True(seen.Count >= 9, string.Join(",", seen));
		Assert.Contains(seen, n => n.EndsWith("Car1(Clone)"));
		Assert.Contains(seen, n => n.EndsWith("Car2(Clone)"));
		var cars = Engine.Scene().Where(g => g.name.StartsWith("Car") && g.name.EndsWith("(Clone)")).ToList();
		// At least 9 distinct cars were seen, but at most seen.Count - 2 are still alive, so at
		// least two were removed.
		Assert.InRange(cars.Count, 2, seen.Count - 2);
		// Multiplying by 3.6 turns metres per second into km/h.
		Assert.Contains(cars, c => c.GetComponent<Rigidbody>().velocity.magnitude * 3.6f > 100);
		Assert.Contains(cars, c => System.Math.Abs(c.transform.position.x) > 1);
		Assert.Contains(cars, c => c.GetComponent<Opponent_AI_Main>().wheels_[0].rpm > 100);
		Assert.Empty(Engine.Errors);
	}
}
