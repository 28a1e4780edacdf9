/*
 * Builds the phone ride scene: a GameControl, the camera that follows the ridden bike, three ride
 * bikes, the road with its mountains and barriers, and a spawner that holds the pooled traffic,
 * enemy riders and pick-ups. GamePlay calls the helpers in this order because the camera has to
 * exist before RideBike can hand it to each bike. GamePlayVR reuses Control, RideBike,
 * Surroundings, Explosion, TrafficCar and PickUp but passes them other arguments. Pooled objects
 * are built at Parked, well off the road, and wait there until the spawner deploys them.
 */
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The road's height: the pick-ups' code places them at 96.68.</summary>
	const float Ground = 96;
	/// <summary>
	/// The x of the three lanes. The middle one, 0.75, is where every ride bike starts and where
	/// the camera is placed, and the spawner gets the same array as its spawn positions.
	/// </summary>
	static readonly float[] Lanes = { -3.25f, 0.75f, 4.75f };
	/// <summary>
	/// The pooled cars, enemy riders and pick-ups wait here: 200 to the side, 100 up and 500 behind
	/// the start.
	/// </summary>
	static readonly Vector3 Parked = new Vector3(200, 100, -500);

	/// <summary>"GamePlay": the ride on a phone.</summary>
	public static void GamePlay()
	{
		// MainCamera stores its SmoothFollow in control.cam_, so the control must exist first.
		// Each RideBike call then gets both of them.
		GameControl control = Control();
		SmoothFollow follow = MainCamera(control);
		// A bike's index in bikes_ is the index passed to RideBike. HeadsetRig compares it with
		// the "Bike_Num" preference.
		control.bikes_ = Enumerable.Range(0, 3).Select(i => RideBike(i, control, follow)).ToArray();
		Surroundings(control);

		// Placed 150 ahead of the start at road height, the same figure as its distance field.
		SpawnObjects spawn = Obj("Spawner", null, new Vector3(0, Ground, 150)).AddComponent<SpawnObjects>();
		spawn.game_control = control;
		spawn.distance = 150;
		spawn.spawn_pos = Lanes;
		GameObject explode = Explosion();
		// Car1 to Car15 are built parked: kinematic, readyToDeploy and at Parked. All of them
		// share one explosion template.
		spawn.cars = Enumerable.Range(1, 15).Select(i => TrafficCar("Car" + i, Parked, explode, true)).ToArray();
		spawn.enemyBikes = Enumerable.Range(1, 2).Select(i => EnemyRider("EnemyBiker" + i)).ToArray();
		// Each pick-up's tag is its name, so this array holds Boost first and Ammo second.
		spawn.bost_nos = new[] { PickUp("Boost"), PickUp("Ammo") };
	}

	static GameControl Control()
	{
		GameObject go = Obj("GameControl");
		go.tag = "GameController";
		GameControl control = go.AddComponent<GameControl>();
		control.gameover_bg = new Texture("gameover_bg", 500, 400);
		control.vr_timer = Textures("vr_timer", 3, 83, 128);
		// Placeholders only fills public fields that are still null, so gameover_bg and vr_timer
		// keep the sizes set above.
		return Placeholders(control);
	}

	static SmoothFollow MainCamera(GameControl control)
	{
		// Starts over the middle lane, 2 above the road and 4 behind the bike's start.
		GameObject cam = Obj("Main Camera", null, new Vector3(0.75f, Ground + 2, -4));
		cam.tag = "MainCamera";
		SmoothFollow follow = cam.AddComponent<SmoothFollow>();
		follow.distance = follow.distance_set = 3.3f;
		follow.distanceDamping = 1;
		follow.height = 1.6f;
		follow.x_angle = 1;
		control.cam_ = follow;
		return follow;
	}

	/// <summary>The endless road, the mountains ahead and the side barriers.</summary>
	static void Surroundings(GameControl control)
	{
		// Three road pieces at z 0, 1996 and 3992.
		Obj("Road").AddComponent<RoadInfinite>().road_ = Enumerable.Range(0, 3).Select(i => Obj("road" + i, null, new Vector3(0, Ground, 1996 * i))).ToArray();
		Mountains_Distance mountains = Obj("Mountains", null, new Vector3(0, Ground, 800)).AddComponent<Mountains_Distance>();
		mountains.distance = 800;
		mountains.gameControl = control;
		// The left barrier is at -8.1 and the right one at 12.2, outside the outer lanes at -3.25
		// and 4.75.
		foreach (float x in new[] { -8.1f, 12.2f })
		{
			// Centred at z 100000 with a depth of 200000, so each barrier covers z 0 to 200000
			// along the road.
			GameObject barrier = Obj("barrier", null, new Vector3(x, Ground, 100000));
			barrier.tag = "SideHurdle";
			// A solid box 3 high, centred 1.5 up so that its bottom rests on the road.
			Box(barrier, new Vector3(1, 3, 200000), false, new Vector3(0, 1.5f, 0));
		}
	}

	/// <summary>A ride bike, off until GameControl switches the chosen one on.</summary>
	static GameObject RideBike(int index, GameControl control, SmoothFollow follow)
	{
		GameObject bike = Obj("Bike" + index, null, new Vector3(Lanes[1], Ground, 0));
		bike.tag = "Player";
		Body(bike, 100);
		// Low, below the enemy riders' side rays (cast 1 above them), which look out for traffic.
		Box(bike, new Vector3(0.8f, 0.9f, 2), false, new Vector3(0, 0.45f, 0));
		bike.AddComponent<AudioSource>();
		BikeControl ride = bike.AddComponent<BikeControl>();
		Placeholders(bike.AddComponent<BikeSound>());
		ride.game_control = control;
		ride.maincam = follow;
		ride.boost_amoutn = 100;
		// The front wheel is turned round (yaw 180) and the back wheel is not.
		ride.wheel_front = Wheel("wheel_front", bike.transform, new Vector3(0, 0.35f, 0.8f), 180);
		ride.wheel_back = Wheel("wheel_back", bike.transform, new Vector3(0, 0.35f, -0.8f));
		ride.nos_ = new[] { Obj("nos_0", bike.transform), Obj("nos_1", bike.transform) };
		foreach (GameObject nos in ride.nos_) nos.SetActive(false);

		ride.biker_angle = Obj("biker_angle", bike.transform);
		// The model and the rider both sit under biker_angle, so turning biker_angle turns both of
		// them.
		GameObject model = Obj("model", ride.biker_angle.transform);
		ride.anim = Animated(model);
		ride.HitBiker_control = model.AddComponent<HitBikerControl>();
		GameObject rider = Obj("rider", ride.biker_angle.transform, new Vector3(0, 0.6f, 0.2f));
		ride.anim_biker = Animated(rider);
		rider.AddComponent<AudioSource>();
		BikerControl biker = ride.biker_ = rider.AddComponent<BikerControl>();
		biker.animator = ride.anim_biker;
		ride.cur_body_hide = Obj("body", rider.transform);
		biker.gun_inhand = Obj("gun_inhand", rider.transform);
		biker.gun_inhand.SetActive(false);
		biker.gun_pocket = Obj("gun_pocket", rider.transform);
		// biker_angle turns the rider round (its y is kept near 180), so the muzzle faces back in it.
		biker.bullet_point = Obj("bullet_point", rider.transform, new Vector3(-0.3f, 0.6f, -0.8f));
		biker.bullet_point.transform.localEulerAngles = new Vector3(0, 180, 0);
		biker.bullet = Bullet();
		biker.right_hand = Obj("right_hand", rider.transform);
		biker.left_hand = Obj("left_hand", rider.transform);
		biker.right_Foot = Obj("right_Foot", rider.transform);
		biker.left_Foot = Obj("left_Foot", rider.transform);
		biker.target_rotation = Obj("target_rotation", rider.transform);

		// The out parameter stores the ragdoll's hips in rg_doll_rigid, while the returned root
		// goes to rg_doll.
		ride.rg_doll = Ragdoll(bike.transform, out ride.rg_doll_rigid);
		ride.cheer = Sound("cheer", bike.transform);
		ride.ohNo = Sound("ohNo", bike.transform);
		ride.ammo_collect = Sound("ammo_collect", bike.transform);
		ride.nitros_ = Sound("nitros_", bike.transform);
		// Three pop-ups, named cash+100, cash+10 and cash+15, each 2 up and 1 ahead of the bike.
		ride.showcash_anim = CashPopUp("+100", bike.transform);
		ride.showcash_anim10 = CashPopUp("+10", bike.transform);
		ride.showcash_anim15 = CashPopUp("+15", bike.transform);
		// Reads the mode when the scene is built. In modes 1 and 2 HeadsetRig adds the head and
		// crash cameras and replaces the maincam set above with the crash camera's SmoothFollow.
		if (PlayerPrefs.GetInt("mode") != 0) HeadsetRig(ride, control, index);
		// Called last, so that only the fields still empty after all the wiring above get
		// placeholders.
		Placeholders(ride);
		bike.SetActive(false);
		return bike;
	}

	static Animator Animated(GameObject go)
	{
		Animator animator = go.AddComponent<Animator>();
		// Controller, the state machine in Animators.cs, is run by the engine once a frame for
		// each active animator.
		animator.controller = Controller;
		return animator;
	}

	/// <summary>A ragdoll (off) whose hips are a body that RagdollForce pushes on.</summary>
	static GameObject Ragdoll(Transform parent, out GameObject hips)
	{
		// Placed 0.6 up, the same height as the rider.
		GameObject ragdoll = Obj("ragdoll", parent, new Vector3(0, 0.6f, 0));
		hips = Obj("ragdoll_hips", ragdoll.transform);
		Body(hips, 40);
		hips.AddComponent<RagdollForce>();
		GameObject spine = Obj("ragdoll_spine", hips.transform, new Vector3(0, 0.4f, 0));
		spine.AddComponent<BoneControl>();
		spine.AddComponent<KeepInCenter>();
		// Built switched off. EnemyRider and HeadsetEnemyRider switch their ragdolls back on.
		ragdoll.SetActive(false);
		return ragdoll;
	}

	static AudioSource Sound(string name, Transform parent)
	{
		AudioSource source = Obj(name, parent).AddComponent<AudioSource>();
		source.clip = new AudioClip(name);
		return source;
	}

	static GameObject CashPopUp(string text, Transform parent)
	{
		GameObject popUp = Obj("cash" + text, parent, new Vector3(0, 2, 1));
		ShowCash show = popUp.AddComponent<ShowCash>();
		show.display = Obj("cash_text", popUp.transform);
		show.display.AddComponent<TextMesh>().text = text;
		return popUp;
	}

	static GameObject Bullet()
	{
		GameObject bullet = Obj("bullet");
		bullet.tag = "Bullet";
		// Long along the road, so that a bullet that has just caught up meets a rider that the
		// physics step has moved on.
		Box(bullet, new Vector3(0.5f, 0.5f, 3), true);
		bullet.AddComponent<BulletControl>();
		bullet.AddComponent<destroyThisTimed>().destroyTime = 2;
		// Engine.Prefab marks the bullet and all its children as a template, so Engine.Scene
		// leaves them out.
		return Engine.Prefab(bullet);
	}

	static GameObject Explosion()
	{
		GameObject explode = Obj("explode");
		explode.AddComponent<destroyThisTimed>().destroyTime = 2;
		return Engine.Prefab(explode);
	}

	/// <summary>A traffic car with four wheels facing the road; parked (readyToDeploy) or out.</summary>
	static GameObject TrafficCar(string name, Vector3 position, GameObject explode, bool parked)
	{
		GameObject car = Obj(name, null, position);
		car.tag = "Enemy";
		// A parked car is kinematic, so physics does not move it while it waits at Parked.
		Body(car, 10).isKinematic = parked;
		Box(car, new Vector3(2, 1.5f, 4), false, new Vector3(0, 0.75f, 0));
		// Two boxes: a solid body of 2×1.5×4 and a wider trigger of 8×2×4 around it.
		Box(car, new Vector3(8, 2, 4), true, new Vector3(0, 1, 0));
		car.AddComponent<AudioSource>().clip = new AudioClip("car");
		PooledObject pool = car.AddComponent<PooledObject>();
		pool.readyToDeploy = parked;
		pool.distance = 30;
		Opponent_AI ai = car.AddComponent<Opponent_AI>();
		// Wheels 0 and 1 are at the front (z 1.4) and wheels 2 and 3 at the back (z −1.4). x
		// alternates −0.9 and 0.9, so even indices are on the left.
		ai.wheels_ = new[] { -0.9f, 0.9f, -0.9f, 0.9f }.Select((x, i) => Wheel("wheel" + i, car.transform, new Vector3(x, 0.4f, i < 2 ? 1.4f : -1.4f))).ToArray();
		ai.m_torq = 50;
		ai.timer_AI = 2;
		ai.Ai_ = true;
		ai.explode = explode;
		return car;
	}

	/// <summary>A pooled enemy rider, parked until SpawnObjects deploys it.</summary>
	static GameObject EnemyRider(string name)
	{
		GameObject go = Obj(name, null, Parked);
		go.tag = "EnemyBike";
		Body(go, 100).isKinematic = true;
		Box(go, new Vector3(2, 2, 2), true, new Vector3(0, 1, 0));
		go.AddComponent<AudioSource>();
		go.AddComponent<PooledObject>().readyToDeploy = true;
		// The same PooledObject added on the line above.
		go.GetComponent<PooledObject>().distance = 30;
		EnemyBikerAI_Active ai = go.AddComponent<EnemyBikerAI_Active>();
		ai.wheel_front = Wheel("wheel_front", go.transform, new Vector3(0, 0.35f, 0.8f), 180);
		ai.wheel_back = Wheel("wheel_back", go.transform, new Vector3(0, 0.35f, -0.8f));
		GameObject model = Obj("model", go.transform);
		ai.anim = Animated(model);
		ai.hit_bike = model.AddComponent<EnemyBikerHitAI>();
		ai.cur_body_hide = Obj("body", go.transform);
		ai.rg_doll = Ragdoll(go.transform, out ai.rg_doll_rigid);
		ai.rg_doll.SetActive(true);
		// Placeholders returns the script it was given, so this returns the rider's root object.
		return Placeholders(ai).gameObject;
	}

	static GameObject PickUp(string tag)
	{
		GameObject pickUp = Obj(tag, null, Parked);
		pickUp.tag = tag;
		// A trigger cube with no Rigidbody. It stays at Parked until it is deployed.
		Box(pickUp, new Vector3(1.5f, 1.5f, 1.5f), true);
		PooledObject pool = pickUp.AddComponent<PooledObject>();
		pool.readyToDeploy = true;
		pool.distance = 30;
		return pickUp;
	}
}
