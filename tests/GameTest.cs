using System;
using System.IO;
using System.Linq;
using Soomla.Store;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from nothing: a new save folder, no objects, the game's statics as at launch,
/// and what the program prints kept for reading.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected GameTest()
	{
		Console.SetOut(output);
		Application.persistentDataPath = Directory.CreateTempSubdirectory("game").FullName;
		Engine.Reset();
		Scenes.Register();
		UnityEngine.Random.seed = 7;
		MenuManager.menu_state = null;
		LevelManager.missionInt = 0;
		LevelManager.isKillMission = false;
		LevelManager.wonMission = false;
	}

	public void Dispose()
	{
		Engine.Reset();
		Console.SetOut(console);
		Directory.Delete(Application.persistentDataPath, true);
	}

	protected static string Do(string command) => Program.Do(command);

	/// <summary>The boot scene, run until the menu shows.</summary>
	protected static void Boot()
	{
		Engine.Load(0);
		Do("wait 3.2");
		Assert.Equal(1, Application.loadedLevel);
	}

	/// <summary>Boots, then loads a mission scene with the mission set, until its zombies have started.</summary>
	protected static void Mission(int scene, int mission, bool kill)
	{
		Boot();
		LevelManager.missionInt = mission;
		LevelManager.isKillMission = kill;
		Application.LoadLevel(scene);
		Do("wait 0.1");
	}

	protected static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
	protected static T Get<T>(string name) => Find(name).GetComponent<T>();
	protected static string Text(string name) => Get<UnityEngine.UI.Text>(name).text;
	protected static int Cash => StoreInventory.GetItemBalance("cash_id");
	protected static AmmoManager Ammo => AmmoManager.ammo_manager;
	protected static StatManager Stats => StatManager.stat_manager;
}
