/*
 * Rides the GamePlay and GamePlayVR scenes through the host and checks the player's BikeControl,
 * the traffic, the Cash and HighScore prefs, Time.timeScale and the screen text. Ride restarts the
 * host, writes Help 1 and then the caller's prefs, and loads a scene by the mode pref. It returns
 * the BikeControl on the object tagged Player. Most tests then call ParkTraffic, so that only what
 * Deploy or Rider places is on the road. Speeds are read from the Rigidbody velocity and given in
 * km/h.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GamePlayTests
{
	internal static List<string> AdsCalls() { return GameObject.Find("Ads").GetComponent<Ads>().calls; }
	internal static string Screen() { return string.Join("\n", Host.ScreenLines()); }
	/// <summary>
	/// Units per second times 3.6, so 38.9 units/s reads as about 140 km/h.
	/// </summary>
	internal static float Kmh(GameObject go) { return go.GetComponent<Rigidbody>().velocity.magnitude * 3.6f; }

	/// <summary>"GamePlay" loaded with these prefs (Help 1, so no help overlay, unless given).</summary>
	internal static BikeControl Ride(params (string key, int value)[] prefs)
	{
		Host.Start(null);
		// Help is written before the caller's prefs, so passing ("Help", 0) overrides it and
		// brings the help overlay back.
		PlayerPrefs.SetInt("Help", 1);
		foreach (var p in prefs) PlayerPrefs.SetInt(p.key, p.value);
		// The mode pref is read after the caller's prefs are written: ("mode", 0) or no mode loads
		// GamePlay, and any other value loads GamePlayVR.
		Application.LoadLevel(PlayerPrefs.GetInt("mode") == 0 ? "GamePlay" : "GamePlayVR");
		Host.Frame();
		return GameObject.FindWithTag("Player").GetComponent<BikeControl>();
	}

	/// <summary>Puts a pooled object out on the road, as SpawnObjects does.</summary>
	static GameObject Deploy(string name, float x, float z)
	{
		GameObject go = GameObject.Find(name);
		// Clearing readyToDeploy marks the object as out of the pool, the same flag the traffic
		// test watches to spot spawns. The object is then placed at y 96, the height the tests use
		// for everything on the road.
		go.GetComponent<PooledObject>().readyToDeploy = false;
		go.transform.position = new Vector3(x, 96, z);
		// DontRequireReceiver lets objects without a ResetObject method be deployed without an
		// error.
		go.SendMessage("ResetObject", x, SendMessageOptions.DontRequireReceiver);
		return go;
	}

	/// <summary>Stops the spawner, so that a test places what it needs.</summary>
	internal static void ParkTraffic()
	{
		// Deactivating the objects that hold SpawnObjects or EnemySpawn stops new traffic. The
		// list is built before any object is switched off.
		foreach (GameObject spawner in Engine.Scene().Where(g => g.GetComponent<SpawnObjects>() || g.GetComponent<EnemySpawn>()).ToList())
			spawner.SetActive(false);
	}

	[Fact]
	public void RideClimbsToCruisingSpeedAndSteersByTilt()
	{
		BikeControl bike = Ride(("Bike_Num", 1));
		ParkTraffic();
		Assert.Equal("Bike1", bike.name);
		Assert.False(GameObject.Find("Bike0"));
		Assert.Same(bike.transform, GameObject.Find("Main Camera").GetComponent<SmoothFollow>().target);
		Host.Wait(1);
		Assert.True(bike.start_);
		Assert.InRange(Kmh(bike.gameObject), 10, 25);
		Host.Wait(9);
		Assert.InRange(Kmh(bike.gameObject), 137, 143);
		float z = bike.transform.position.z;
		// The HUD shows distance as z / 200 with no decimals, so z 2000 gives " 10 km". HighScore
		// holds the same quotient, checked to one decimal.
		Assert.Contains("km/h \n  " + (z / 200).ToString("F0") + " km\"", Screen());
		Assert.Equal(z / 200, PlayerPrefs.GetFloat("HighScore", 0), 1);
		Input.acceleration = new Vector3(0.5f, 0, 0);
		Host.Wait(1);
		Assert.True(bike.transform.position.x > 1.5f);
		// With the tilt the bike has moved right of x 1.5 within a second and the biker leans 1 to
		// 30 degrees. Five seconds later it has met the right barrier at x 11 to 12, which ends
		// the ride.
		Assert.InRange(bike.biker_angle.transform.localEulerAngles.z, 1, 30);
		Host.Wait(5);
		Assert.InRange(bike.transform.position.x, 11, 12);
		Assert.True(bike.game_over, "the right barrier stops the bike");
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BoostSpeedsUpDrainsAndRefillsFromPickUps()
	{
		BikeControl bike = Ride();
		ParkTraffic();
		Host.Wait(8);
		Host.Hold(180, 720);
		Host.Wait(1);
		Assert.True(bike.nos_[0].active && bike.nos_[1].active);
		// After one second of holding, both nos_ objects are active and boost_amoutn has fallen to
		// about 90.
		Assert.InRange(bike.boost_amoutn, 89, 91);
		Host.Wait(3.5f);
		Assert.InRange(Kmh(bike.gameObject), 210, 225);
		Host.Release();
		Host.Wait(5);
		Assert.InRange(Kmh(bike.gameObject), 135, 145);
		Assert.False(bike.nos_[0].active);
		float left = bike.boost_amoutn;
		Deploy("Boost", bike.transform.position.x, bike.transform.position.z + 20);
		Host.Wait(1);
		// A Boost pickup placed 20 ahead in the bike's lane is reached within a second and adds 35
		// to whatever was left.
		Assert.Equal(left + 35, bike.boost_amoutn, 1);
	}

	[Fact]
	public void StuntsPlayInTurnAndPayOnce()
	{
		BikeControl bike = Ride();
		ParkTraffic();
		Host.Wait(2);
		Host.Hold(80, 576);
		var stunts = new List<int>();
		for (int i = 0; i < 380; i++)
		{
			string before = bike.anim.state;
			Host.Frame();
			int special = bike.anim.GetInteger("special");
			// A stunt is counted when the animator enters Action, and only if its special value
			// differs from the last one counted. Re-entering the same stunt is therefore not
			// counted twice.
			if (bike.anim.state == "Action" && before != "Action" && (stunts.Count == 0 || stunts.Last() != special)) stunts.Add(special);
		}
		Host.Release();
		Host.Wait(2);
		Assert.Equal(new[] { 1, 2, 3, 4 }, stunts);
		// Four stunts pay 40 in all, 10 each. The passing test shows the same 10 when a stunt
		// starts.
		Assert.Equal(40, PlayerPrefs.GetInt("Cash"));
	}

	[Fact]
	public void HelpBlinksUntilTheFirstHundredAward()
	{
		BikeControl bike = Ride(("Help", 0));
		ParkTraffic();
		var seen = new HashSet<bool>();
		for (int i = 0; i < 90; i++)
		{
			Host.Frame();
			seen.Add(Screen().Contains("Texture help_ "));
		}
		// Over 90 frames the help texture is both shown and hidden, which is how the blinking is
		// proven.
		Assert.Equal(2, seen.Count);
		bike.gameObject.SendMessage("CashHandle", 100);
		Assert.Equal(1, PlayerPrefs.GetInt("Help"));
		Host.Wait(0.5f);
		Assert.True(GameObject.Find("cash+100"));
		Assert.Contains("TextMesh cash_text \"+100\"", Screen());
		Host.Wait(2.5f);
		Assert.DoesNotContain("Texture help_", Screen());
		Assert.DoesNotContain("+100", Screen());
	}

	[Fact]
	public void RoadSegmentsAndMountainsKeepAhead()
	{
		BikeControl bike = Ride();
		ParkTraffic();
		Host.Wait(1);
		bike.transform.position = new Vector3(0.75f, 96, 2400);
		Host.Wait(0.5f);
		// Road pieces are spaced 1996 apart. With the bike at z 2400, road1 stays at 1996 while
		// road2 has jumped to 7984, four spacings out. The mountains are kept 800 ahead of the
		// bike.
		Assert.Equal(3992 + 2 * 1996, GameObject.Find("road2").transform.position.z);
		Assert.Equal(1996, GameObject.Find("road1").transform.position.z);
		Assert.Equal(bike.transform.position.z + 800, GameObject.Find("Mountains").transform.position.z, 0);
	}

	[Fact]
	public void PauseStopsTimeAndItsButtonsResumeRetryOrLeave()
	{
		BikeControl bike = Ride();
		Host.Wait(3);
		Host.Key(KeyCode.Escape);
		Assert.Equal(0, Time.timeScale);
		// Pausing requests the native ad and then an interstitial; resuming hides the native ad.
		Assert.Equal(new[] { "ShowNativeAd", "InterstitialAD" }, AdsCalls().Skip(AdsCalls().Count - 2));
		Assert.Contains("Texture pause_bg", Screen());
		float z = bike.transform.position.z;
		Host.Wait(1);
		// With timeScale 0 the bike does not move during the wait.
		Assert.Equal(z, bike.transform.position.z);
		Host.Key(KeyCode.Escape);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("HideNativeAd", AdsCalls().Last());
		Host.Tap(1230, 140);
		Assert.Equal(0, Time.timeScale);
		Host.Tap(1120, 490);
		Assert.Equal(1, Time.timeScale);
		Assert.True(bike.transform.position.z > z);
		Host.Tap(1230, 140);
		Host.Tap(965, 490);
		// Retry destroys the old bike, so the reference tests false, and GamePlay is loaded again.
		// The home button reaches level 1 within 0.4 s.
		Assert.False(bike);
		Assert.Equal("GamePlay", Application.loadedLevelName);
		Host.Tap(1230, 140);
		Host.Tap(810, 490);
		Host.Wait(0.4f);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Empty(Engine.Errors);
	}

	static EnemyBikerAI_Active Rider(string name, float x, float z)
	{
		BikeControl bike = GameObject.FindWithTag("Player").GetComponent<BikeControl>();
		// The rider appears 6 behind the player. x_pos and z_pos then set where it heads, relative
		// to the player: a z_pos of -6 keeps it 6 behind.
		EnemyBikerAI_Active rider = Deploy(name, bike.transform.position.x, bike.transform.position.z - 6).GetComponent<EnemyBikerAI_Active>();
		rider.x_pos = x;
		rider.z_pos = z;
		return rider;
	}

	[Fact]
	public void ShootingDownsARiderAheadElseTheNearestCarInThreeShots()
	{
		BikeControl bike = Ride();
		ParkTraffic();
		Host.Wait(8);
		Deploy("Ammo", bike.transform.position.x, bike.transform.position.z + 15);
		Host.Wait(1);
		Assert.Contains("Label \"12/12\"", Screen());
		EnemyBikerAI_Active rider = Rider("EnemyBiker1", 3, 10);
		Host.Wait(1);
		Host.Hold(1210, 730);
		Host.Wait(0.5f);
		Host.Release();
		Host.Wait(0.5f);
		// Half a second of fire uses one or two of the 12 rounds and downs the rider ahead, which
		// pays 100.
		Assert.InRange(bike.biker_.ammo_count, 10, 11);
		Assert.True(rider.game_over);
		Assert.Equal(100, PlayerPrefs.GetInt("Cash"));

		GameObject car = Deploy("Car1", 4.75f, bike.transform.position.z + 40);
		car.GetComponent<Opponent_AI>().Ai_ = false;
		Host.Wait(0.5f);
		Host.Hold(1210, 730);
		Host.Wait(2);
		Host.Release();
		Host.Wait(1);
		// With no rider ahead, fire goes to the car 40 ahead until it is tagged CarDestroy and an
		// explode clone appears. The remaining ammo lands between 3 and 7.
		Assert.InRange(bike.biker_.ammo_count, 3, 7);
		Assert.Equal("CarDestroy", car.tag);
		Assert.Contains(Engine.Scene(), g => g.name == "explode(Clone)");
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PunchLeftAndKickRightKnockDownRidersBeside()
	{
		BikeControl bike = Ride();
		ParkTraffic();
		Host.Wait(3);
		EnemyBikerAI_Active left = Rider("EnemyBiker1", -1, 0.5f);
		Host.Wait(1.5f);
		Host.Hold(1050, 680);
		Host.Wait(0.3f);
		Host.Release();
		// The rider at x -1 beside the bike goes down after the hold at (1050, 680), and the one
		// at x +1 after the hold at (1190, 570). Each pays 100, and the player stays up.
		Assert.True(left.game_over);
		Assert.Equal(100, PlayerPrefs.GetInt("Cash"));
		EnemyBikerAI_Active right = Rider("EnemyBiker2", 1, 0.5f);
		Host.Wait(1.5f);
		Host.Hold(1190, 570);
		Host.Wait(0.3f);
		Host.Release();
		Assert.True(right.game_over);
		Assert.Equal(200, PlayerPrefs.GetInt("Cash"));
		Assert.False(bike.game_over);
	}

	[Fact]
	public void EnemyRidersKeepPaceAndOneAtATimeKicksThePlayerDown()
	{
		BikeControl bike = Ride();
		ParkTraffic();
		Host.Wait(3);
		EnemyBikerAI_Active one = Rider("EnemyBiker1", 0, -6);
		// Out of the attack window, a second rider leaves the attacker's slot to the first.
		Rider("EnemyBiker2", 0, -20);
		Host.Wait(3);
		// The first rider holds its slot 6 behind the player. Within 600 frames it comes
		// alongside, 0.5 to 1.4 apart in x, and kicks the player down. GameControl.en_ then names
		// the rider, and time slows to 0.4.
		Assert.Equal(bike.transform.position.z - 6, one.transform.position.z, 0);
		for (int i = 0; i < 600 && !bike.game_over; i++) Host.Frame();
		Assert.True(bike.game_over);
		Assert.InRange(System.Math.Abs(one.transform.position.x - bike.transform.position.x), 0.5f, 1.4f);
		Assert.Equal(one.name, GameObject.FindWithTag("GameController").GetComponent<GameControl>().en_);
		Assert.Equal(0.4f, Time.timeScale);
	}

	[Fact]
	public void PassingACarPaysFifteenOrAHundredInAStunt()
	{
		BikeControl bike = Ride();
		ParkTraffic();
		Host.Wait(9);
		Deploy("Car1", 4.75f, bike.transform.position.z + 20).GetComponent<Opponent_AI>().Ai_ = false;
		Host.Wait(3);
		// Passing the car in the next lane pays 15.
		Assert.Equal(15, PlayerPrefs.GetInt("Cash"));
		Host.Hold(80, 576);
		Host.Wait(2.2f);
		Assert.True(bike.anim.GetCurrentAnimatorStateInfo(0).IsTag("Stunt"));
		// Starting the stunt pays 10. A car then passed while the Stunt-tagged state plays pays
		// 100, taking cash from 25 to 125.
		Assert.Equal(25, PlayerPrefs.GetInt("Cash"));
		Deploy("Car2", 4.75f, bike.transform.position.z);
		Host.Wait(0.1f);
		Assert.Equal(125, PlayerPrefs.GetInt("Cash"));
	}

	[Fact]
	public void TrafficIsDeployedAheadInLanesAndParkedOnceBehind()
	{
		BikeControl bike = Ride();
		// The bike is put at x -6.5, outside the three traffic lanes, and the test ends by
		// checking it never crashed.
		bike.transform.position = new Vector3(-6.5f, 96, 0);
		List<PooledObject> cars = Enumerable.Range(1, 15).Select(i => GameObject.Find("Car" + i).GetComponent<PooledObject>()).ToList();
		var perSpawn = new List<int>();
		var deployed = new HashSet<PooledObject>();
		for (int i = 0; i < 30 * 17; i++)
		{
			if (i == 30 * 9) Host.Hold(180, 720);
			var before = cars.Where(c => c.readyToDeploy).ToList();
			Host.Frame();
			var now = before.Where(c => !c.readyToDeploy).ToList();
			foreach (PooledObject car in now)
			{
				Assert.Contains(new[] { -3.25f, 0.75f, 4.75f }, x => System.Math.Abs(x - car.transform.position.x) < 0.6f);
				// Each car leaving the pool is placed in a lane, within 0.6 of -3.25, 0.75 or
				// 4.75, and 140 to 160 ahead of the bike.
				Assert.InRange(car.transform.position.z - bike.transform.position.z, 140, 160);
				deployed.Add(car);
			}
			if (now.Count > 0) perSpawn.Add(now.Count);
			if (i == 30 * 2)
			{
				GameObject boost = GameObject.Find("Boost"), rider = GameObject.Find("EnemyBiker2");
				Assert.False(boost.GetComponent<PooledObject>().readyToDeploy);
				Assert.Equal(96.68f, boost.transform.position.y, 2);
				Assert.Equal(bike.transform.position.z - 6, rider.transform.position.z, 0);
			}
		}
		// The first five spawns are single cars. Later a spawn places three at once, and after
		// that a spawn of two appears.
		Assert.Equal(1, perSpawn.Take(5).Max());
		Assert.Contains(3, perSpawn);
		Assert.Contains(2, perSpawn.Skip(perSpawn.IndexOf(3)));
		// At least one deployed car has gone back to the pool, parked at x 200, and at least one
		// still on the road moves faster than 95 km/h.
		Assert.Contains(deployed, c => c.readyToDeploy && c.transform.position.x == 200);
		Assert.Contains(deployed, c => !c.readyToDeploy && c.GetComponent<Rigidbody>().velocity.magnitude * 3.6f > 95);
		Assert.False(bike.game_over);
	}

	[Fact]
	public void CrashesEndTheRideWithAGameOverToRetryOrLeave()
	{
		BikeControl bike = Ride();
		ParkTraffic();
		Host.Wait(8);
		Deploy("Car1", bike.transform.position.x, bike.transform.position.z + 30).GetComponent<Opponent_AI>().Ai_ = false;
		for (int i = 0; i < 120 && !bike.game_over; i++) Host.Frame();
		Assert.True(bike.game_over);
		// On the crash the ragdoll replaces the rider's body, time slows to 0.4 and the camera
		// follows the ragdoll.
		Assert.True(bike.rg_doll.active);
		Assert.False(bike.cur_body_hide.active);
		Assert.Equal(0.4f, Time.timeScale);
		Assert.Same(bike.rg_doll_rigid.transform, bike.maincam.target);
		Host.Wait(10);
		GameControl control = bike.game_control;
		Assert.False(control.gameOver);
		Host.Wait(0.5f);
		// The game over screen appears only between 10 and 10.5 s after the wait starts, and it
		// restores timeScale 1.
		Assert.True(control.gameOver);
		Assert.Equal(1, Time.timeScale);
		string screen = Screen();
		Assert.Contains("Texture gameover_bg", screen);
		Assert.Contains("Label \"" + (bike.transform.position.z / 200).ToString("F0") + " km\"", screen);
		Host.Tap(732, 520);
		Assert.False(bike);
		bike = GameObject.FindWithTag("Player").GetComponent<BikeControl>();
		// The retry tap at (732, 520) destroys the bike and brings a new player back to z 0.
		Assert.Equal(0, bike.transform.position.z, 0);

		ParkTraffic();
		GameObject hurdle = new GameObject("hurdle") { tag = "Hurdle" };
		hurdle.transform.position = new Vector3(0.75f, 96, 20);
		// The hurdle has no Rigidbody, yet it still meets the bike, because the physics step only
		// skips pairs where neither side has a body.
		hurdle.AddComponent<BoxCollider>().size = new Vector3(4, 2, 1);
		Host.Wait(3);
		// Within 3 s of hitting the hurdle the game over is up, with time at normal speed. The tap
		// at (548, 520) then leaves for level 1.
		Assert.True(bike.game_control.gameOver);
		Assert.Equal(1, Time.timeScale);
		Host.Tap(548, 520);
		Host.Wait(0.4f);
		Assert.Equal(1, Application.loadedLevel);
	}
}
