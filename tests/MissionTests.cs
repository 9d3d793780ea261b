using System;
using System.IO;
using System.Linq;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The mission scenes as the menu loads them.</summary>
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
	public void AShotRightAfterTheMenuLoadsAMissionKillsAZombieWhoseStartHasNotRun()
	{
		Boot();
		Do("click Play");
		Do("click Level1");
		EnemyBehavior zombie = OneZombie(new Vector3(0, 0, 10));
		Do("click Fire");
		Assert.Equal((1, 1, 1, true), (LevelManager.shotsFired, LevelManager.shotsLanded, LevelManager.headshots, zombie.isDead()));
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

	[Fact]
	public void ZombiesChaseAttackFlinchDieAndRiseAgainAwayFromThePlayer()
	{
		Mission(2, 1, false);
		EnemyBehavior zombie = OneZombie(new Vector3(0, 0, 8));
		Do("wait 1");
		Assert.InRange(zombie.transform.position.z, 0, 7.9f);
		Assert.Equal(1f, Get<Slider>("Shield").value);
		Do("wait 8");
		Assert.True(Get<Slider>("Shield").value < 1);
		Assert.Contains(zombie.GetComponentInChildren<Zombie_Textures>().renderer.material.mainTexture, zombie.GetComponentInChildren<Zombie_Textures>().skins);
		zombie.gotShot(1);
		Assert.True(zombie.animation.IsPlaying("hit"));
		zombie.gotShot(100);
		Assert.Equal(("Kills: 1", 9, 9), (Text("Kills"), zombie.gameObject.layer, zombie.head.layer));
		Assert.True(zombie.animation.IsPlaying("die"));
		Do("wait 1.1");
		Assert.False(zombie.isDead());
		Assert.Equal((8, 10, zombie.hitPoints), (zombie.gameObject.layer, zombie.head.layer, zombie.hitPointsRemaining));
		Assert.InRange(zombie.transform.position.z, 20, 35);
	}

	[Fact]
	public void AZombieComingCloseGrowlsNowAndThen()
	{
		Mission(2, 1, false);
		EnemyBehavior zombie = OneZombie(new Vector3(0, 0, 30));
		for (int i = 0; i < 10; i++)
		{
			zombie.transform.position = new Vector3(0, 0, 30);
			Engine.Frame();
			zombie.transform.position = new Vector3(0, 0, 4);
			Engine.Frame();
		}
		int growls = output.ToString().Split('\n').Count(l => l.StartsWith("[sound] zombie growl") || l.StartsWith("[sound] zombie moan"));
		Assert.InRange(growls, 1, 9);
	}

	[Fact]
	public void TheShieldTakesDamageBeforeHealthAndDeathFailsTheMission()
	{
		Mission(3, 1, false);
		NoZombies();
		var box = GameObject.FindWithTag("box").GetComponent<RedHitBox>();
		box.Flash(4);
		Assert.Equal((0.6f, 1f), (Get<Slider>("Shield").value, Get<Slider>("Health").value));
		box.Flash(8);
		Assert.Equal((0f, 0.8f), (Get<Slider>("Shield").value, Get<Slider>("Health").value));
		box.Flash(5);
		Assert.Null(Find("LifeWarning"));
		box.Flash(1);
		Assert.NotNull(Find("LifeWarning"));
		Ammo.healthpacks = 1;
		Do("click Heal");
		Assert.Equal((1f, "0"), (Get<Slider>("Health").value, Text("HealthPackCount")));
		Assert.Null(Find("LifeWarning"));
		Do("click Heal");
		Assert.Equal(0, Ammo.healthpacks);
		box.Flash(10);
		Do("wait 0.1");
		Assert.Equal((4, "Mission Failed!"), (Application.loadedLevel, Text("Status")));

		Mission(3, 1, false);
		NoZombies();
		GameObject.FindWithTag("box").GetComponent<RedHitBox>().Flash(20);
		Do("wait 0.1");
		Assert.Equal((4, "Mission Failed!"), (Application.loadedLevel, Text("Status")));
	}

	[Fact]
	public void ASwipeOnTheLeftHalfTurnsTheCameraWithinItsLimits()
	{
		Mission(5, 1, false);
		Transform camera = Camera.main.transform;
		Do("swipe 100 -48");
		Assert.Equal(10f, camera.localEulerAngles.x, 3);
		Assert.Equal(12.5f, camera.localEulerAngles.y, 3);
		Do("swipe 190 480");
		Do("swipe 190 0");
		Assert.Equal(310f, camera.localEulerAngles.x, 3);
		Assert.Equal(50f, camera.localEulerAngles.y, 3);
		Engine.Touch(new Touch { position = new Vector2(300, 240), phase = TouchPhase.Began });
		Engine.Touch(new Touch { position = new Vector2(390, 240), phase = TouchPhase.Moved });
		Do("wait 0.1");
		Assert.Equal(50f, camera.localEulerAngles.y, 3);
		Do("click Pause");
		Do("swipe -100 0");
		Assert.Equal(50f, camera.localEulerAngles.y, 3);
	}

	[Fact]
	public void CityCombinesItsSceneryOneMeshPerMaterialAndOfficeIntoOneMesh()
	{
		Mission(3, 1, false);
		var combined = Find("Scenery").transform.GetComponentsInChildren<MeshFilter>().Where(f => f.name == "Combined mesh").ToList();
		Assert.Equal(2, combined.Count);
		Assert.All(combined, f => Assert.Equal(12, f.mesh.vertices.Length));
		Assert.Equal(new[] { "brick", "glass" }, combined.Select(f => f.renderer.sharedMaterial.name).OrderBy(n => n));
		Assert.Contains(new Vector3(-30.5f, 4.5f, 60), combined.SelectMany(f => f.mesh.vertices));
		Assert.False(Find("Building0").GetComponent<Renderer>().enabled);

		Application.LoadLevel(5);
		Do("wait 0.1");
		Assert.Equal(16, Find("Office").GetComponent<MeshFilter>().mesh.vertices.Length);
		Assert.Null(Find("Desk0"));
	}

	[Theory]
	[InlineData(1, false)]
	[InlineData(9, true)]
	public void FastWalkersComeOnlyFromMissionEightAndRiseWithHalfTheirHitPoints(int mission, bool fastOnes)
	{
		Mission(2, mission, false);
		int fast = Zombies.Count(z => z.speed > 2);
		Assert.All(Zombies, z => Assert.Equal(z.speed > 2 ? z.hitPoints / 2 : z.hitPoints, z.hitPointsRemaining));
		for (int i = 0; i < 20; i++)
			foreach (EnemyBehavior z in Zombies)
			{
				z.rise();
				Assert.Equal(z.walkSpeeds[Array.IndexOf(z.walkAnimations, z.walkAnimation)], z.speed);
				Assert.Equal(z.speed > 2 ? z.hitPoints / 2 : z.hitPoints, z.hitPointsRemaining);
				if (z.speed > 2) fast++;
			}
		Assert.Equal(3 + mission, Zombies[0].hitPoints);
		Assert.Equal(fastOnes, fast > 0);
	}
}
