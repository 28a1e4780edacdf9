/*
 * CreatRoad is checked on a lone road piece: it clones one next piece once the camera comes near,
 * and removes itself once the camera has passed. Test parallelization is turned off because every
 * test drives the shared static Engine, Host and PlayerPrefs state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RoadTests
{
	[Fact]
	public void MenuRoadPieceClonesTheNextOnceAndGoesWhenPassed()
	{
		Engine.Reset();
		GameObject cam = null, road = null;
		Engine.Build(() =>
		{
			cam = new GameObject("Main Camera") { tag = "MainCamera" };
			cam.transform.position = new Vector3(0, 2, -50);
			road = new GameObject("road");
			CreatRoad script = road.AddComponent<CreatRoad>();
			script.road_ = road;
		});
		Engine.Step();
		// With the camera at z -50 the piece has not cloned yet.
		Assert.Single(Engine.Scene(), g => g.name.StartsWith("road"));

		cam.transform.position = new Vector3(0, 2, -19);
		for (int i = 0; i < 5; i++) Engine.Step();
		// Five steps with the camera near must still yield exactly one clone, so cloning happens
		// once per piece.
		GameObject next = Assert.Single(Engine.Scene(), g => g.name == "road(Clone)");
		Assert.Equal(23.44677f, next.transform.position.z, 3);

		// The piece survives with the camera at z 123 and is destroyed at z 124, so its removal
		// threshold lies between the two.
		cam.transform.position = new Vector3(0, 2, 123);
		Engine.Step();
		Assert.True(road);
		cam.transform.position = new Vector3(0, 2, 124);
		Engine.Step();
		Assert.False(road);
		Assert.Empty(Engine.Errors);
	}
}
