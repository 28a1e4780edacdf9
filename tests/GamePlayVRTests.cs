/*
 * Headset and gamepad rides of the VR gameplay scene are driven through a host that advances
 * simulated time (Host.Wait, Host.Frame) and feeds input: tilt through Input.acceleration, "look"
 * commands, pad buttons and keys. Bike state, animation states, cash and high score in
 * PlayerPrefs, and drawn screen textures are then checked. Ride, ParkTraffic, Kmh, Screen and
 * AdsCalls come from GamePlayTests through the static import. Rider places extra enemy riders at
 * chosen offsets. The spawn test leaves out ParkTraffic so that it can watch cars and riders
 * appear on their own.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static GamePlayTests;

public class GamePlayVRTests
{
	/// <summary>A clone of the scene's enemy rider template, at this offset from the bike and at its speed.</summary>
	static EnemyBikerAI Rider(BikeControl bike, float dx, float dz)
	{
		GameObject template = Resources().enemyBikes[0];
		var rider = (GameObject)Object.Instantiate(template, bike.transform.position + new Vector3(dx, 0, dz), Quaternion.identity);
		// Giving the clone the bike's velocity keeps the chosen offset from closing or opening at
		// once, so the rider stays beside or ahead long enough for a look, kick or shot.
		rider.GetComponent<Rigidbody>().velocity = bike.GetComponent<Rigidbody>().velocity;
		return rider.GetComponent<EnemyBikerAI>();
	}

	/// <summary>
	/// First(s =&gt; s) relies on Unity's bool conversion to skip scene objects without an
	/// EnemySpawn; it throws if no object has one.
	/// </summary>
	static EnemySpawn Resources() { return Engine.Scene().Select(g => g.GetComponent<EnemySpawn>()).First(s => s); }

	[Fact]
	public void HeadsetRideStartsTheEngineDrivesByTheFrontWheelAndShowsReadOuts()
	{
		BikeControl bike = Ride(("mode", 1));
		ParkTraffic();
		AudioSource engine = bike.GetComponent<AudioSource>();
		// The start clip has not begun at 1.2 s but is playing by 1.4 s, and the drive loop
		// replaces it within the next 3 s.
		Host.Wait(1.2f);
		Assert.Null(engine.clip);
		Host.Wait(0.2f);
		Assert.Equal("eng_start", engine.clip.name);
		Host.Wait(3);
		Assert.Equal("eng_drive", engine.clip.name);
		Host.Wait(2);
		Assert.InRange(Kmh(bike.gameObject), 130, 150);
		Assert.True(bike.wheel_front.rpm < 0, "the front wheel faces back and turns backward");
		float z = bike.transform.position.z;
		Assert.EndsWith(" km/h", bike.km_h.text);
		// The distance readout is z / 200 printed with no decimals, so z = 1400 shows "7 km".
		Assert.Equal((z / 200).ToString("F0") + " km", bike.km_.text);
		// The high score holds the same z / 200 value, compared to one decimal place.
		Assert.Equal(z / 200, PlayerPrefs.GetFloat("HighScore", 0), 1);
		// A sideways tilt of 0.5 held for 1 s must steer the bike more than 1.5 units right.
		Input.acceleration = new Vector3(0.5f, 0, 0);
		Host.Wait(1);
		Assert.True(bike.transform.position.x > 1.5f);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void HeadNodsBoostAndStunt()
	{
		BikeControl bike = Ride(("mode", 1));
		ParkTraffic();
		Host.Wait(3);
		// A forward tilt of z = -0.5 held for 4 s puts the bike into the Nitro state and lifts it
		// to 210–230 km/h; the opposite tilt then plays the stunt, which pays 10 cash.
		Input.acceleration = new Vector3(0, 0, -0.5f);
		Host.Wait(4);
		Assert.Equal("Nitro", bike.anim.state);
		Assert.True(bike.nos_[0].active);
		Assert.InRange(Kmh(bike.gameObject), 210, 230);
		Input.acceleration = new Vector3(0, 0, 0.5f);
		Host.Wait(2);
		Assert.Equal("Action", bike.anim.state);
		Assert.Equal(10, PlayerPrefs.GetInt("Cash"));
	}

	[Fact]
	public void LookingAtARiderBesideKicksItDown()
	{
		BikeControl bike = Ride(("mode", 1));
		ParkTraffic();
		Host.Wait(3);
		// The look command takes a numeric angle; a word is answered with this refusal text.
		Assert.Equal("cannot read: look right", Host.Execute("look right"));
		int cash = 0;
		// The rider on the right (side 1, angle 70) must draw Kick2 and the one on the left (side
		// -1, angle -70) Kick1.
		foreach (var (side, state) in new[] { (1, "Kick2"), (-1, "Kick1") })
		{
			EnemyBikerAI rider = Rider(bike, 1.2f * side, 1);
			Host.Execute("look " + 70 * side);
			bool kicked = false;
			// The loop ORs the state over every frame because the kick animation may already have
			// ended when the rider falls; it stops at 90 frames or at the knock-down.
			for (int i = 0; i < 90 && !rider.game_over; i++)
			{
				Host.Frame();
				kicked |= bike.anim.state == state;
			}
			Assert.True(kicked, state);
			Assert.True(rider.game_over);
			// Each kick adds 100 cash, so the expected totals are 100 and then 200.
			Assert.Equal(cash += 100, PlayerPrefs.GetInt("Cash"));
			Assert.False(bike.game_over);
			// Looking back to 0 and waiting 2 s must clear both look flags before the other side
			// is tried.
			Host.Execute("look 0");
			Host.Wait(2);
			Assert.False(bike.camRay.look_right || bike.camRay.look_left);
		}
	}

	[Fact]
	public void ARiderOutOfRangeLeavesTheAttackersSlotToTheRiderBeside()
	{
		BikeControl bike = Ride(("mode", 1));
		ParkTraffic();
		Host.Wait(3);
		EnemyBikerAI beside = Rider(bike, 1.2f, 1);
		// The renamed clone sits 20 behind; its name differs from the first clone's so the check
		// on en_ can tell the two apart.
		Rider(bike, 0, -20).name = "EnemyBiker(Clone)1";
		Host.Wait(0.5f);
		Assert.Equal(beside.name, bike.game_control.en_);
	}

	[Fact]
	public void GamepadBoostsStuntsShootsAndKicks()
	{
		BikeControl bike = Ride(("mode", 2));
		ParkTraffic();
		Host.Wait(3);
		Host.Pad("Fire_pad", "true");
		Host.Wait(4);
		Assert.InRange(Kmh(bike.gameObject), 210, 230);
		Host.Pad("Fire_pad", "false");
		Host.Pad("stunt_pad", "true");
		Host.Wait(1);
		Assert.Equal(10, PlayerPrefs.GetInt("Cash"));
		Host.Pad("stunt_pad", "false");
		Host.Wait(3);
		// The pickup is set 0.68 above the bike and 20 ahead, in its path, and collecting it must
		// leave the ammo count at 12.
		Object.Instantiate(Resources().bost_nos[1], bike.transform.position + new Vector3(0, 0.68f, 20), Quaternion.identity);
		Host.Wait(1);
		Assert.Equal(12, bike.biker_.ammo_count);
		EnemyBikerAI ahead = Rider(bike, 3, 10);
		Host.Pad("shoot_pad", "true");
		Host.Wait(0.4f);
		Host.Pad("shoot_pad", "false");
		// Shooting the rider 3 right and 10 ahead must knock it down and add 100, giving 110 after
		// the stunt's 10.
		Host.Wait(2);
		Assert.True(ahead.game_over);
		Assert.Equal(110, PlayerPrefs.GetInt("Cash"));
		// The downed shooting target is removed so that the kick can only land on the new rider
		// beside.
		Object.Destroy(ahead.gameObject);
		Host.Wait(3);
		EnemyBikerAI beside = Rider(bike, 1.2f, 3);
		Host.Pad("kick_pad", "true");
		for (int i = 0; i < 60 && !beside.game_over; i++) Host.Frame();
		Host.Pad("kick_pad", "false");
		Assert.True(beside.game_over);
		Assert.Equal(210, PlayerPrefs.GetInt("Cash"));
	}

	[Fact]
	public void EnemySpawnClonesCarsPickUpsAndOneRiderThatComesAlongsideAndKicks()
	{
		BikeControl bike = Ride(("mode", 1));
		// The bike is placed in the x = 4.75 lane, the rightmost of the three lane centres checked
		// below.
		bike.transform.position = new Vector3(4.75f, 96, 0);
		int most = 0;
		var seen = new System.Collections.Generic.HashSet<GameObject>();
		EnemyBikerAI rider = null;
		bool attacked = false, paced = false, alongside = false;
		// The loop runs 450 frames, or stops early once the rider's kick ends the ride.
		for (int i = 0; i < 30 * 15 && !bike.game_over; i++)
		{
			Host.Frame();
			most = System.Math.Max(most, GameObject.FindGameObjectsWithTag("Enemy").Length);
			// seen.Add inside the filter is true only the first time a car appears, so each car's
			// spawn lane and distance ahead are checked once, at its first frame.
			foreach (GameObject car in Engine.Scene().Where(g => g.name.StartsWith("Car") && seen.Add(g)))
			{
				Assert.Contains(new[] { -3.25f, 0.75f, 4.75f }, x => System.Math.Abs(x - car.transform.position.x) < 0.6f);
				Assert.InRange(car.transform.position.z - bike.transform.position.z, 140, 160);
			}
			if (!rider && GameObject.FindWithTag("EnemyBike"))
			{
				rider = GameObject.FindWithTag("EnemyBike").GetComponent<EnemyBikerAI>();
				// The rider is first seen 6 behind the bike, compared to whole units.
				Assert.Equal(bike.transform.position.z - 6, rider.transform.position.z, 0);
			}
			if (i == 30 * 5)
			{
				Assert.Single(GameObject.FindGameObjectsWithTag("EnemyBike"));
				// The boost pickup floats 0.68 above the bike's height of 96.
				Assert.Equal(96.68f, GameObject.FindWithTag("Boost").transform.position.y, 2);
				Assert.True(GameObject.FindWithTag("Ammo"));
				Assert.True(rider.norm_speed > 140, "behind, it speeds up by the gap");
			}
			// Pacing counts only after frame 90, so that a rider passing close just after spawning
			// does not count as catching up.
			paced |= rider && i > 30 * 3 && System.Math.Abs(rider.transform.position.z - bike.transform.position.z) < 3;
			attacked |= rider && bike.game_control.en_ == rider.name;
			alongside |= rider && System.Math.Abs(rider.transform.position.x - bike.transform.position.x) < 1.4f
				&& System.Math.Abs(rider.transform.position.z - bike.transform.position.z) < 2;
		}
		// Five is the highest number of Enemy-tagged objects alive at once during the loop.
		Assert.Equal(5, most);
		Assert.True(paced, "the rider caught up with the player");
		Assert.True(attacked, "the rider took the attacker's slot");
		Assert.True(alongside, "the rider closed in beside the player");
		Assert.True(bike.game_over, "the rider's kick knocked the player down");
		Assert.StartsWith("Kick", rider.anim.state);
		Assert.Equal(rider.name, bike.game_control.en_);
	}

	[Fact]
	public void HeadsetCrashSwitchesCamerasAndCountsDownToARetry()
	{
		BikeControl bike = Ride(("mode", 1));
		ParkTraffic();
		Host.Wait(4);
		var car = (GameObject)Object.Instantiate(Resources().cars[0], bike.transform.position + new Vector3(0, 0, 20), Quaternion.identity);
		// With Ai_ off the car is left in the bike's lane, 20 ahead, for the bike to hit.
		car.GetComponent<Opponent_AI>().Ai_ = false;
		for (int i = 0; i < 60 && !bike.game_over; i++) Host.Frame();
		Assert.True(bike.game_over);
		Host.Frame();
		Assert.True(bike.cam1.active);
		Assert.False(bike.cam2.active);
		// Vector3.ToString rounds each component to one decimal place, so tiny leftover velocities
		// still print as zero.
		Assert.Equal(Vector3.zero.ToString(), bike.GetComponent<Rigidbody>().velocity.ToString());
		Host.Wait(10.5f);
		Assert.True(bike.game_control.gameOver);
		string screen = Screen();
		// Each countdown digit is drawn at x 279 and x 919, 640 apart, once in each half of the
		// 1280-wide screen.
		Assert.Contains("Texture vr_gameOver [0,0,1280,800]", screen);
		Assert.Contains("Texture vr_timer2 [279,400,83,128]", screen);
		Assert.Contains("Texture vr_timer2 [919,400,83,128]", screen);
		// The digit steps 2, 1, 0 every 1.5 s, and the next 1.5 s destroys the bike and reloads
		// GamePlayVR.
		Host.Wait(1.5f);
		Assert.Contains("Texture vr_timer1 [279,400,83,128]", Screen());
		Host.Wait(1.5f);
		Assert.Contains("Texture vr_timer0 [919,400,83,128]", Screen());
		Host.Wait(1.5f);
		Assert.False(bike);
		Assert.Equal("GamePlayVR", Application.loadedLevelName);
	}

	[Fact]
	public void EscapePausesAndResumesTheHeadsetRide()
	{
		BikeControl bike = Ride(("mode", 2));
		Host.Wait(3);
		Host.Key(KeyCode.Escape);
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("Texture pause_bg", Screen());
		// Only the last two ad calls are compared, since earlier calls depend on scene start-up.
		Assert.Equal(new[] { "ShowNativeAd", "InterstitialAD" }, AdsCalls().Skip(AdsCalls().Count - 2));
		Host.Key(KeyCode.Escape);
		Assert.Equal(1, Time.timeScale);
		Assert.DoesNotContain("pause_bg", Screen());
	}
}
