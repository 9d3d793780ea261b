using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The calibration screen and the LOD sample with its screenshots.</summary>
public class SampleTests : GameTest
{
	[Fact]
	public void CalibrationShowsTheSavesUnlocksWeaponsAndLaunchesTheTypedMission()
	{
		var saved = new GameObject("Managers");
		saved.AddComponent<StatManager>().totalKills = 42;
		saved.GetComponent<StatManager>().Save();
		saved.AddComponent<AmmoManager>().hasMp5 = true;
		saved.GetComponent<AmmoManager>().Save();
		Engine.Reset();

		Engine.Load(7);
		Do("wait 0.1");
		Assert.Equal(("Total Kills: 42", true, false), (Text("TotalKills"), Get<Toggle>("Mp5").isOn, Get<Toggle>("Saw").isOn));
		Do("click Saw");
		Assert.True(Ammo.hasSaw);
		LevelManager.missionInt = 2;
		Do("click CityKill");
		Assert.Equal((3, 2, true), (Application.loadedLevel, LevelManager.missionInt, LevelManager.isKillMission));
		Engine.Load(7);
		Do("type MissionNumber 3");
		Do("click CitySurvive");
		Assert.Equal((3, 3, false), (Application.loadedLevel, LevelManager.missionInt, LevelManager.isKillMission));
		Engine.Load(7);
		Do("type MissionNumber 4");
		Do("click WoodsKill");
		Assert.Equal((2, 4, true), (Application.loadedLevel, LevelManager.missionInt, LevelManager.isKillMission));
		Engine.Load(7);
		Do("type MissionNumber 5");
		Do("click OfficeSurvive");
		Assert.Equal(5, Application.loadedLevel);
		Engine.Load(7);
		Do("key Escape");
		Assert.True(Engine.quitRequested);
	}

	[Fact]
	public void LodLabelsFollowTheDistanceAndTheTreadmillLoops()
	{
		Engine.Load(8);
		Do("wait 0.1");
		Assert.Equal(new[] { "LOD 2", "LOD 3" }, Engine.Labels.Select(l => l.Substring(0, 5)));
		Do("wait 4");
		Assert.Equal(new[] { "LOD 0", "LOD 1" }, Engine.Labels.Select(l => l.Substring(0, 5)));
		Transform first = Engine.Objects.First(o => o.name == "LOD object 1").transform;
		Do("wait 3");
		Assert.True(first.position.z < 0);
		Assert.Single(Engine.Labels);
		Do("wait 1.1");
		Assert.InRange(first.position.z, 28, 30);
	}

	[Fact]
	public void ScreenshotsAreTakenEveryHalfSecond()
	{
		Engine.Load(8);
		Do("wait 1.1");
		string folder = Path.Combine(Application.persistentDataPath, "Screenshots", "LOD");
		Assert.Equal(new[] { "0.png", "1.png", "2.png" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(f => f));
		Time.timeScale = 0;
		Do("wait 1");
		Assert.Equal(3, Directory.GetFiles(folder).Length);
	}
}
