using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GamePlayTests
{
	static List<string> AdsCalls() { return GameObject.Find("Ads").GetComponent<Ads>().calls; }
	static string Screen() { return string.Join("\n", Host.ScreenLines()); }
	static float Kmh(GameObject go) { return go.GetComponent<Rigidbody>().velocity.magnitude * 3.6f; }

	/// <summary>"GamePlay" loaded with these prefs (Help 1, so no help overlay, unless given).</summary>
	internal static BikeControl Ride(params (string key, int value)[] prefs)
	{
		Host.Start(null);
		PlayerPrefs.SetInt("Help", 1);
		foreach (var p in prefs) PlayerPrefs.SetInt(p.key, p.value);
		Application.LoadLevel(PlayerPrefs.GetInt("mode") == 0 ? "GamePlay" : "GamePlayVR");
		Host.Frame();
		return GameObject.FindWithTag("Player").GetComponent<BikeControl>();
	}

	/// <summary>Puts a pooled object out on the road, as SpawnObjects does.</summary>
	static GameObject Deploy(string name, float x, float z)
	{
		GameObject go = GameObject.Find(name);
		go.GetComponent<o>().readyToDeploy = false;
		go.transform.position = new Vector3(x, 96, z);
		go.SendMessage("ResetObject", x, SendMessageOptions.DontRequireReceiver);
		return go;
	}

	static void ParkTraffic()
	{
		foreach (SpawnObjects spawn in Engine.Scene().Select(g => g.GetComponent<SpawnObjects>()).Where(s => s))
			spawn.gameObject.SetActive(false);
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
		Assert.Contains("km/h \n  " + (z / 200).ToString("F0") + " km\"", Screen());
		Assert.Equal(z / 200, PlayerPrefs.GetFloat("HighScore", 0), 1);
		Input.acceleration = new Vector3(0.5f, 0, 0);
		Host.Wait(1);
		Assert.True(bike.transform.position.x > 1.5f);
		Assert.InRange(bike.biker_angle.transform.localEulerAngles.z, 1, 30);
		Host.Wait(5);
		Assert.InRange(bike.transform.position.x, 11, 12);
		Assert.Empty(Engine.Errors);
	}
}
