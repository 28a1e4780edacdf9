using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>Scene 0: the menu over a bike riding an endless road beside traffic.</summary>
	public static void MainMenu()
	{
		GameObject policy = Obj("PolicyCanvas");
		policy.SetActive(false);
		GameObject adButton = Obj("AdButton");

		GameObject ui = Obj("MainUi");
		ui.AddComponent<AudioSource>();
		MainUi mainUi = ui.AddComponent<MainUi>();
		mainUi.canvas_ = policy;
		mainUi.AdButton = adButton;
		mainUi.p1_progressBarEmpty = new Texture("p1_progressBarEmpty", 600, 40);
		mainUi.p1_progressBarFull = new Texture("p1_progressBarFull", 600, 40);
		Placeholders(mainUi);
		Host.Canvas("close", policy, mainUi.PolicyHide);
		Host.Canvas("AdButton", adButton, () => mainUi.OnClickRemoveAds(PurchaseHandler.RemoveAdsItem));

		GameObject bike = Obj("MenuBike");
		bike.AddComponent<BikeControlMain>();
		Wheel("wheel_front", bike.transform, new Vector3(0, 0.35f, 0.8f));
		Wheel("wheel_back", bike.transform, new Vector3(0, 0.35f, -0.8f));

		GameObject cam = Obj("Main Camera", null, new Vector3(0, 2.5f, -6));
		cam.tag = "MainCamera";
		SmoothFollow follow = cam.AddComponent<SmoothFollow>();
		follow.target = bike.transform;
		follow.distance = follow.distance_set = 6;
		follow.height = 2.5f;
		follow.x_angle = 1;

		GameObject road = Obj("road");
		road.AddComponent<CreatRoad>().road_ = road;

		// Traffic: cloned behind the bike, facing as the cars' own code turns them (yaw -90).
		GameObject spawner = Obj("CarSpawn", bike.transform, new Vector3(0, 0, -5));
		spawner.transform.localEulerAngles = new Vector3(0, -90, 0);
		MainMenuSpawn spawn = spawner.AddComponent<MainMenuSpawn>();
		spawn.time = 2;
		spawn.cars = new[] { "Car1", "Car2" }.Select(MenuCar).ToArray();
		// The road's edges, which the cars' side rays measure their free lanes against.
		Box(Obj("barrier_left", bike.transform, new Vector3(-8, 0, 0)), new Vector3(1, 3, 400));
		Box(Obj("barrier_right", bike.transform, new Vector3(8, 0, 0)), new Vector3(1, 3, 400));
		Box(Obj("CarEnd", bike.transform, new Vector3(0, 0, 15)), new Vector3(30, 6, 2), true).gameObject.AddComponent<DestroyMain>();
	}

	static GameObject MenuCar(string name)
	{
		GameObject car = Obj(name);
		car.tag = "Hurdle";
		Body(car, 10);
		Box(car, new Vector3(2, 1.5f, 4), false, new Vector3(0, 0.75f, 0));
		Opponent_AI_Main ai = car.AddComponent<Opponent_AI_Main>();
		// Wheels face the road's forward while the body turns -90 (yaw +90 against the body).
		ai.wheels_ = new[] { -0.9f, 0.9f, -0.9f, 0.9f }.Select((x, i) =>
			Wheel("wheel" + i, car.transform, new Vector3(1.4f * (i < 2 ? 1 : -1), 0.4f, x), 90)).ToArray();
		ai.w_l = Obj("w_l", ai.wheels_[0].transform).transform;
		ai.w_r = Obj("w_r", ai.wheels_[1].transform).transform;
		ai.m_torq = 150;
		ai.timer_AI = 3;
		ai.timer_ = 1;
		ai.Ai_ = true;
		return Engine.Prefab(car);
	}
}
