using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>Scene 1: the mode panels, then the display bikes to browse, buy and ride.</summary>
	public static void BikeSelect()
	{
		// BikeSelect comes before the VRPanel's BackScreen, so that on the Escape that goes back to
		// the ModePanel it does not see that panel already shown and leave for the menu.
		GameObject go = Obj("BikeSelect");
		go.AddComponent<AudioSource>();
		BikeSelect select = go.AddComponent<BikeSelect>();
		GameObject modePanel = Obj("ModePanel");
		GameObject vrPanel = Obj("VRPanel");
		vrPanel.SetActive(false);
		BackScreen back = vrPanel.AddComponent<BackScreen>();
		back.currentScreen = vrPanel;
		back.previousScreen = modePanel;
		select.ModePanel = modePanel;
		select.VRPanel = vrPanel;
		select.price_ = new[] { 0, 0, 5000 };
		select.biker_ = select.price_.Select((p, i) => Obj("bike" + i, null, select.pos_1)).ToArray();
		select.title_locked = Textures("title_locked", select.biker_.Length, 400, 90);
		select.title_unlocked = Textures("title_unlocked", select.biker_.Length, 400, 90);
		select.help_tex = Textures("help_tex", 3, 1280, 800);
		select.help_tex_gamepad = Textures("help_tex_gamepad", 2, 1280, 800);
		Placeholders(select);

		Host.Canvas("normal", modePanel, () => select.ModeSelection(0));
		Host.Canvas("vr", modePanel, () => { modePanel.SetActive(false); vrPanel.SetActive(true); });
		Host.Canvas("back", modePanel, select.BackToMain);
		Host.Canvas("headset", vrPanel, () => select.ModeSelection(1));
		Host.Canvas("gamepad", vrPanel, () => select.ModeSelection(2));

		RoadScript_BikeSelect road = Obj("Road").AddComponent<RoadScript_BikeSelect>();
		road.speed = 20;
		road.road_ = new[] { Obj("road0", null, new Vector3(0, 0, 0)), Obj("road1", null, new Vector3(124, 0, 0)) };
	}

	static Texture[] Textures(string name, int count, int width, int height)
	{
		return Enumerable.Range(0, count).Select(i => new Texture(name + i, width, height)).ToArray();
	}
}
