using UnityEngine;

/// <summary>The builders of the build's four scenes.</summary>
public static partial class Scenes
{
	public static void MainMenu() { }
	public static void BikeSelect() { }
	public static void GamePlay() { }
	public static void GamePlayVR() { }
}
