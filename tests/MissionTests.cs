using System;
using System.IO;
using System.Linq;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 8 to 11, 15 and 16: the mission scenes as the menu loads them.</summary>
public class MissionTests : GameTest
{
	static EnemyBehavior[] Zombies => GameObject.FindGameObjectsWithTag("enemy").Select(z => z.GetComponent<EnemyBehavior>()).ToArray();

	/// <summary>Leaves one zombie in the scene, at that place.</summary>
	static EnemyBehavior OneZombie(Vector3 at)
	{
		EnemyBehavior[] all = Zombies;
		foreach (EnemyBehavior z in all.Skip(1)) z.gameObject.SetActive(false);
		all[0].transform.position = at;
		return all[0];
	}

	static void NoZombies()
	{
		foreach (EnemyBehavior z in Zombies) z.gameObject.SetActive(false);
	}

	static int SavedGlockAmmo => BitConverter.ToInt32(File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "playerAmmo.dat")), 0);

	[Fact]
	public void ASurviveMissionIsWonWhenItsTimeRunsOut()
	{
		Mission(2, 1, false);
		NoZombies();
		Assert.Equal(("Survive for 63 seconds!", "Kills: 0", "17|", "34"), (Text("Goal"), Text("Kills"), Text("Clip"), Text("Ammo")));
		Do("click Fire");
		Do("wait 3");
		Assert.Null(Find("Goal"));
		Do("wait 59");
		Assert.Equal((2, 1f), (Application.loadedLevel, Time.timeScale));
		Do("wait 1");
		Assert.Equal((2, 0.25f), (Application.loadedLevel, Time.timeScale));
		Do("wait 8.1");
		Assert.Equal((4, "Mission Complete"), (Application.loadedLevel, Text("Status")));
		Assert.Equal(50, SavedGlockAmmo);
	}

	[Fact]
	public void AKillMissionCountsGrenadeKillsToItsGoal()
	{
		Mission(3, 1, true);
		Ammo.grenades = 9;
		Assert.Equal(("Kill 52 zombies!", "Kills: 0/52"), (Text("Goal"), Text("Kills")));
		Assert.Null(Find("TimeRemaining"));
		for (int i = 0; i < 8; i++)
		{
			Do("click Grenade");
			Assert.NotNull(Find("Grenade explosion(Clone)"));
			Do("wait 1.1");
		}
		Assert.Equal(("Kills: 48/52", 1, 48), (Text("Kills"), Ammo.grenades, LevelManager.killTotal));
		Do("click Grenade");
		Assert.Equal(("Kills: 52/52", 0.25f), (Text("Kills"), Time.timeScale));
		Do("wait 9");
		Assert.Equal(4, Application.loadedLevel);
	}

	[Fact]
	public void PauseFreezesTheMissionAndMenuOrEscapeReturnsToTheLevelList()
	{
		Mission(5, 2, false);
		Do("wait 1");
		Do("click Pause");
		string left = Text("TimeRemaining");
		Do("wait 3");
		Assert.Equal((left, 0f), (Text("TimeRemaining"), Time.timeScale));
		Do("click Resume");
		Assert.Equal(1f, Time.timeScale);
		Do("click Pause");
		Do("click Menu");
		Assert.Equal(1, Application.loadedLevel);
		Do("wait 0.1");
		Assert.NotNull(Find("LevelsPanel"));
		Do("click Level1");
		Do("wait 0.1");
		Do("key Escape");
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void AutomaticFireFollowsItsCooldownUntilTheClipIsEmptyThenReloads()
	{
		Boot();
		Ammo.hasAk47 = true;
		Ammo.ak47_ammo = 60;
		PlayerPrefs.SetInt("selectedGun", 1);
		Application.LoadLevel(2);
		Do("wait 0.1");
		NoZombies();
		Do("press Fire");
		Do("wait 1");
		Assert.Equal("23|", Text("Clip"));
		Do("wait 5");
		Do("release Fire");
		Assert.Equal(("0|", "30", 30), (Text("Clip"), Text("Ammo"), LevelManager.shotsFired));
		Do("click Reload");
		Assert.Equal(("30|", "0"), (Text("Clip"), Text("Ammo")));
		Do("press Fire");
		Do("wait 0.9");
		Assert.Equal("30|", Text("Clip"));
		Do("wait 0.2");
		Do("release Fire");
		Assert.Equal("29|", Text("Clip"));
		Assert.NotNull(Find("BuyAmmoNotice"));
	}

	[Fact]
	public void PistolShotsHitBodyHeadAndGroundWithTheirEffects()
	{
		Mission(6, 1, false);
		EnemyBehavior zombie = OneZombie(new Vector3(0, 0.5f, 10));
		Do("press Fire");
		Do("wait 0.5");
		Do("release Fire");
		Assert.Equal("17|", Text("Clip"));
		Do("click Fire");
		Assert.Equal((1, 1, 0), (LevelManager.shotsFired, LevelManager.shotsLanded, LevelManager.headshots));
		Assert.True(zombie.animation.IsPlaying("hit"));
		Assert.Single(Engine.Objects, o => o.name == "Splatter(Clone)" && o.activeSelf);
		zombie.transform.position = new Vector3(0, 0, 10);
		Do("click Fire");
		Assert.Equal((2, 2, 1, "Kills: 1"), (LevelManager.shotsFired, LevelManager.shotsLanded, LevelManager.headshots, Text("Kills")));
		Assert.True(zombie.isDead());
		Assert.NotNull(Find("Headshot text"));
		Do("swipe 0 -200");
		Do("click Fire");
		GameObject dirt = Assert.Single(Engine.Objects, o => o.name == "Dirt(Clone)" && o.activeSelf);
		Assert.Equal(1f, dirt.transform.position.y, 3);
		Assert.Equal((3, 2), (LevelManager.shotsFired, LevelManager.shotsLanded));
		Do("wait 1");
		Assert.DoesNotContain(Engine.Objects, o => o.name.StartsWith("Dirt") && o.activeSelf);
	}

	[Fact]
	public void AnEmptyPistolClicksAndAmmoIsBoughtInTheMission()
	{
		Mission(2, 1, false);
		NoZombies();
		Ammo.glock_ammo = 0;
		for (int i = 0; i < 17; i++) Do("click Fire");
		Assert.Equal("0|", Text("Clip"));
		Do("click Fire");
		Assert.Contains("[sound] empty click", output.ToString());
		Do("click BuyAmmo");
		Assert.Equal(("17", "- $10", 990), (Text("Ammo"), Text("AmmoPrice"), Cash));
		Do("wait 1");
		Assert.Null(Find("AmmoPrice"));
		Do("click Fire");
		Assert.Equal(("17|", "0"), (Text("Clip"), Text("Ammo")));
	}

	[Fact]
	public void SwitchingCyclesTheOwnedGunsAndTheChoiceIsKept()
	{
		Boot();
		Ammo.hasP90 = true;
		Ammo.p90_ammo = 50;
		Application.LoadLevel(3);
		Do("wait 0.1");
		Do("click SwitchGun");
		Assert.Equal("50|", Text("Clip"));
		Assert.True(Find("P90").activeSelf);
		Assert.False(Find("Gun").GetComponent<Renderer>().enabled);
		Do("click Pause");
		Do("click Menu");
		Assert.Equal(6, PlayerPrefs.GetInt("selectedGun"));
		Do("wait 0.1");
		Do("click Level1");
		Do("wait 0.1");
		Do("click SwitchGun");
		Assert.Equal("17|", Text("Clip"));
		Assert.True(Find("Gun").GetComponent<Renderer>().enabled);
	}
}
