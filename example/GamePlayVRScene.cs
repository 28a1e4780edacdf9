using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>"GamePlayVR": the ride in a headset (mode 1) or with a gamepad (mode 2).</summary>
	public static void GamePlayVR()
	{
		GameControl control = Control();
		control.bikes_ = Enumerable.Range(0, 3).Select(i => RideBike(i, control, null)).ToArray();
		GameObject second = Obj("Main Camera", null, new Vector3(0.75f, Ground + 2, -4));
		second.tag = "MainCamera";
		second.AddComponent<SmoothFollow_Cam2>().game_control = control;
		Surroundings(control);

		EnemySpawn spawn = Obj("EnemySpawn", null, new Vector3(0, Ground, 150)).AddComponent<EnemySpawn>();
		spawn.game_control = control;
		spawn.distance = 150;
		spawn.spawn_pos = Lanes;
		GameObject explode = Explosion();
		spawn.cars = new[] { "Car", "CarB" }.Select(n => Engine.Prefab(TrafficCar(n, Vector3.zero, explode, false))).ToArray();
		spawn.bost_nos = new[] { Engine.Prefab(PickUp("Boost")), Engine.Prefab(PickUp("Ammo")) };
		foreach (GameObject pickUp in spawn.bost_nos) pickUp.GetComponent<PooledObject>().readyToDeploy = false;
		spawn.enemyBikes = new[] { Engine.Prefab(HeadsetEnemyRider("EnemyBiker", explode)) };
	}

	/// <summary>The head camera (on) that gazes for kicks, the crash camera (off) and the read-outs.</summary>
	static void HeadsetRig(BikeControl ride, GameControl control, int index)
	{
		ride.cam2 = Obj("cam2", ride.transform, new Vector3(0, 1.6f, 0.1f));
		ride.camRay = ride.cam2.AddComponent<CamRayCast>();
		ride.cam1 = Obj("cam1", ride.transform, new Vector3(0, 2.5f, -4));
		ride.maincam = ride.cam1.AddComponent<SmoothFollow>();
		ride.maincam.distance = ride.maincam.distance_set = 4;
		ride.maincam.height = 2;
		ride.cam1.SetActive(false);
		if (index == PlayerPrefs.GetInt("Bike_Num", 0)) control.cam_ = ride.maincam;
		ride.km_h = Obj("km_h", ride.cam2.transform, new Vector3(-0.3f, -0.2f, 1)).AddComponent<TextMesh>();
		ride.km_ = Obj("km_", ride.cam2.transform, new Vector3(0.3f, -0.2f, 1)).AddComponent<TextMesh>();
	}

	/// <summary>An enemy rider that drives on its own wheels, with a RayHandler trigger ahead of it.</summary>
	static GameObject HeadsetEnemyRider(string name, GameObject explode)
	{
		GameObject go = Obj(name);
		go.tag = "EnemyBike";
		// Drag lets a rider that has stopped driving drop back toward the player.
		Body(go, 100).drag = 0.05f;
		Box(go, new Vector3(2, 2, 2), true, new Vector3(0, 1, 0));
		go.AddComponent<AudioSource>();
		go.AddComponent<PooledObject>().distance = 50;
		EnemyBikerAI ai = go.AddComponent<EnemyBikerAI>();
		// Enough to catch up from a standing start 6 behind the player.
		ai.m_torq = 1000;
		ai.wheel_front = Wheel("wheel_front", go.transform, new Vector3(0, 0.35f, 0.8f), 180);
		ai.wheel_back = Wheel("wheel_back", go.transform, new Vector3(0, 0.35f, -0.8f), 180);
		GameObject model = Obj("model", go.transform);
		ai.anim = Animated(model);
		ai.hit_bike = model.AddComponent<EnemyBikerHitAI>();
		ai.cur_body_hide = Obj("body", go.transform);
		ai.rg_doll = Ragdoll(go.transform, out ai.rg_doll_rigid);
		ai.rg_doll.SetActive(true);
		ai.explode = explode;
		// Low, below the rider's own rays (cast 1 above it), which would otherwise meet it.
		GameObject ray = Obj("ray", go.transform, new Vector3(0, 0, 4));
		Box(ray, new Vector3(2, 0.5f, 4), true, new Vector3(0, 0.25f, 0));
		ray.AddComponent<RayHandler>().biker_AI = ai;
		return Placeholders(ai).gameObject;
	}
}
