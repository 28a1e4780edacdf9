/*
 * Tiny scenes are built from scratch with Engine.Reset and Engine.Build and stepped 30 times per
 * simulated second, so that one component can be checked at a time: RayHandler, Opponent_AI,
 * DestroyMain and wheelspin. Box makes named box colliders, optionally triggers, and Body adds a
 * rigidbody with a starting velocity.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PhysicsTests
{
	static GameObject Box(string name, Vector3 position, Vector3 size, bool trigger = false, Transform parent = null)
	{
		var go = new GameObject(name, parent, position);
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return go;
	}

	static Rigidbody Body(GameObject go, Vector3 velocity)
	{
		Rigidbody rb = go.AddComponent<Rigidbody>();
		rb.velocity = velocity;
		return rb;
	}

	static void Run(float seconds)
	{
		// The loop condition compares against seconds * 30, so 0.5 s is 15 steps and 0.3 s is 9.
		for (int i = 0; i < seconds * 30; i++) Engine.Step();
	}

	[Fact]
	public void RayHandlerFlagsItsRiderWhileACarStaysInItsTrigger()
	{
		Engine.Reset();
		EnemyBikerAI rider = null;
		Rigidbody car = null;
		Engine.Build(() =>
		{
			var parked = new GameObject("rider") { tag = "EnemyBike" };
			rider = parked.AddComponent<EnemyBikerAI>();
			// The rider object is made inactive so that only RayHandler sets its ray_ flag.
			parked.SetActive(false);
			Box("ray", new Vector3(0, 0, 10), new Vector3(2, 2, 6), true).AddComponent<RayHandler>().biker_AI = rider;
			// The trigger spans z 7–13. The car's front starts at z 2 and at 6 per second reaches
			// z 7 after about 0.8 s, between the first two checks, and its back is far past 13 by
			// 3.5 s.
			car = Body(Box("Car 1", new Vector3(0, 0, 0), new Vector3(2, 2, 4)), new Vector3(0, 0, 6));
			// The lamp sits inside the trigger throughout, yet ray_ is false at the first and last
			// checks, so it does not set the flag.
			Body(Box("lamp", new Vector3(0, 0, 10), new Vector3(1, 1, 1)), Vector3.zero);
		});
		Run(0.5f);
		Assert.False(rider.ray_);
		Run(1f);
		Assert.True(rider.ray_);
		Run(2f);
		Assert.False(rider.ray_);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void OpponentCarMovesOneLaneToTheFreeLeftAndDrivesUpToItsSpeed()
	{
		Engine.Reset();
		PlayerPrefs.Open(null);
		PlayerPrefs.SetInt("Sound", 1);
		GameObject car = null;
		Engine.Build(() =>
		{
			var bike = new GameObject("bike");
			bike.SetActive(false);
			var cam = new GameObject("cam").AddComponent<SmoothFollow>();
			var control = new GameObject("control") { tag = "GameController" }.AddComponent<GameControl>();
			control.bikes_ = new[] { bike };
			control.cam_ = cam;
			// The barrier far left at x -8 gives the lane change a collider to meet beyond the
			// lanes.
			Box("barrier", new Vector3(-8, 0, 0), new Vector3(1, 3, 1000));
			car = Box("Car", new Vector3(4.75f, 0, 10), new Vector3(2, 1.5f, 4));
			car.GetComponent<BoxCollider>().center = new Vector3(0, 0.75f, 0);
			Body(car, Vector3.zero).mass = 10;
			car.AddComponent<AudioSource>();
			car.AddComponent<PooledObject>().distance = 50;
			Opponent_AI ai = car.AddComponent<Opponent_AI>();
			ai.m_torq = 50;
			ai.timer_AI = 1;
			ai.Ai_ = true;
			// The four wheels sit at x ±1, the first two at z 1.5 and the last two at z -1.5.
			ai.wheels_ = new[] { -1, 1, -1, 1 }.Select((x, i) => new GameObject("wheel", car.transform, new Vector3(x, 0, i < 2 ? 1.5f : -1.5f)).AddComponent<WheelCollider>()).ToArray();
		});
		Run(0.5f);
		float x = car.transform.position.x;
		// Half a second in, the car must be between lanes: past 3.75 but not yet at -3.25.
		Assert.True(x < 4.75f - 1 && x > -3.25f, "moving left, at " + x);
		Run(4f);
		// It settles one lane over at x 0.75, near 100–103 km/h, with no motor torque left on the
		// first wheel.
		Assert.Equal(0.75f, car.transform.position.x, 1);
		float kmh = car.GetComponent<Rigidbody>().velocity.magnitude * 3.6f;
		Assert.InRange(kmh, 100, 103);
		Assert.Equal(0, car.GetComponent<Opponent_AI>().wheels_[0].motorTorque);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void DestroyMainTakesHurdlesOnly()
	{
		Engine.Reset();
		GameObject hurdle = null, other = null;
		Engine.Build(() =>
		{
			// The end trigger spans z 19–21. The hurdle's front starts at z 2 and at 20 per second
			// reaches z 19 at about 0.85 s, between the checks at 0.5 s and 1 s; the untagged bike
			// at the same speed must survive.
			Box("end", new Vector3(0, 0, 20), new Vector3(20, 4, 2), true).AddComponent<DestroyMain>();
			hurdle = Box("car", new Vector3(-3, 0, 0), new Vector3(2, 2, 4));
			hurdle.tag = "Hurdle";
			Body(hurdle, new Vector3(0, 0, 20));
			other = Box("bike", new Vector3(3, 0, 0), new Vector3(1, 2, 2));
			Body(other, new Vector3(0, 0, 20));
		});
		Run(0.5f);
		Assert.True(hurdle);
		Run(0.5f);
		Assert.False(hurdle);
		Assert.True(other);
	}

	[Fact]
	public void WheelSpinsWithTheRpmOfItsCollider()
	{
		Engine.Reset();
		GameObject rim = null;
		Engine.Build(() =>
		{
			var bike = new GameObject("bike");
			// The body moves at π per second; with the WheelCollider's default radius of 0.5 that
			// gives π / (2π × 0.5) × 60 = 60 rpm.
			Body(bike, new Vector3(0, 0, (float)System.Math.PI));
			var wheel = new GameObject("wheel", bike.transform, Vector3.zero);
			wheel.AddComponent<WheelCollider>();
			rim = new GameObject("rim", wheel.transform, Vector3.zero);
			wheel.AddComponent<wheelspin>().wheelTransform = rim.transform;
		});
		Run(0.3f);
		Assert.Equal(60, rim.transform.parent.GetComponent<WheelCollider>().rpm, 2);
		// 60 rpm is 360° a second, or 12° per step, and the rim turns backward about z: 9 steps ×
		// 12° = 108° below 360.
		Assert.Equal(360 - 9 * 12, rim.transform.localEulerAngles.z, 1);
	}
}
