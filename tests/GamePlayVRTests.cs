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
		rider.GetComponent<Rigidbody>().velocity = bike.GetComponent<Rigidbody>().velocity;
		return rider.GetComponent<EnemyBikerAI>();
	}

	static EnemySpawn Resources() { return Engine.Scene().Select(g => g.GetComponent<EnemySpawn>()).First(s => s); }

	[Fact]
	public void HeadsetRideStartsTheEngineDrivesByTheFrontWheelAndShowsReadOuts()
	{
		BikeControl bike = Ride(("mode", 1));
		ParkTraffic();
		AudioSource engine = bike.GetComponent<AudioSource>();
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
		Assert.Equal((z / 200).ToString("F0") + " km", bike.km_.text);
		Assert.Equal(z / 200, PlayerPrefs.GetFloat("HighScore", 0), 1);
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
		EnemyBikerAI rider = Rider(bike, 1.2f, 3);
		bool looked = false;
		for (int i = 0; i < 90 && !rider.game_over; i++)
		{
			bike.cam2.transform.LookAt(rider.transform.position + new Vector3(0, 1, 0));
			Host.Frame();
			looked |= bike.camRay.look_right && !bike.camRay.look_left;
		}
		Assert.True(looked);
		Assert.True(rider.game_over);
		Assert.Equal(100, PlayerPrefs.GetInt("Cash"));
		Assert.False(bike.game_over);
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
		Object.Instantiate(Resources().bost_nos[1], bike.transform.position + new Vector3(0, 0.68f, 20), Quaternion.identity);
		Host.Wait(1);
		Assert.Equal(12, bike.biker_.ammo_count);
		EnemyBikerAI ahead = Rider(bike, 3, 10);
		Host.Pad("shoot_pad", "true");
		Host.Wait(0.4f);
		Host.Pad("shoot_pad", "false");
		Host.Wait(2);
		Assert.True(ahead.game_over);
		Assert.Equal(110, PlayerPrefs.GetInt("Cash"));
		Object.Destroy(ahead.gameObject);
		Host.Wait(3);
		EnemyBikerAI beside = Rider(bike, 1.2f, 3);
		Host.Pad("kick_pad", "true");
		Host.Wait(2);
		Assert.True(beside.game_over);
		Assert.Equal(210, PlayerPrefs.GetInt("Cash"));
	}
}
