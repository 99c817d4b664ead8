// Starts the game as the host does, on prefs of its own, and plays it with touches.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play
{
	protected readonly string prefs = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

	protected Play()
	{
		UnityEngine.Random.InitState(7);
		Game.Start(prefs);
	}

	protected static string Screen() => string.Join("\n", Game.Show());

	protected static void Tap(string name) => Assert.True(Game.Tap(name), name + " is not in view:\n" + Screen());

	protected static T Find<T>() where T : Component => Engine.sceneObjects.Select(g => g.GetComponent<T>()).First(c => c != null);

	protected static GameObject Named(string name) => Engine.sceneObjects.First(g => g.name == name);

	/// <summary>From the home menu through way select into a race.</summary>
	protected static playScene Race(string mode = "normalBtn", string way = "oneWayBtn")
	{
		Tap(mode);
		Tap(way);
		return Find<playScene>();
	}

	protected static float CarZ(playScene race) => race.myFinalCar.transform.position.z;
}
