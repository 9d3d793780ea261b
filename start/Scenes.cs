/*
 * Builds every scene of the game in code, with one builder per build index handed to the Engine by
 * Register. Each builder creates GameObjects through the small helpers below, adds the game's
 * scripts, and fills the scripts' fields with the labels, sliders, sounds, clips and shapes they
 * need. It also hooks each button to a script method, so the object names chosen here are the
 * names that console commands use and that the printed screen shows. The four mission indices
 * share one builder that differs only in an optional scenery step. Prefabs are built as ordinary
 * objects and then handed to Engine.MakePrefab.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Soomla.Store;

/// <summary>
/// One builder per build index: the objects each scene holds, the scripts on them, their fields and
/// the buttons' calls. Art is a blank placeholder.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		// Indices 2 and 6 both build a mission with no scenery, while 3 and 5 add the city or the
		// office.
		Engine.Register(0, Boot);
		Engine.Register(1, MenuScene);
		Engine.Register(2, () => MissionScene(null));
		Engine.Register(3, () => MissionScene(City));
		Engine.Register(4, ScoresScene);
		Engine.Register(5, () => MissionScene(OfficeGeometry));
		Engine.Register(6, () => MissionScene(null));
		Engine.Register(7, CalibrationScene);
		Engine.Register(8, LodScene);
	}

	// ---- helpers ----

	static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = null, int layer = 0)
	{
		var go = new GameObject(name);
		// With worldPositionStays false the local transform stays as it was, so a new child starts
		// exactly at its parent's position.
		if (parent != null) go.transform.SetParent(parent.transform, false);
		if (tag != null) go.tag = tag;
		go.layer = layer;
		// The active state is set last. A component added afterwards to an inactive object is not
		// started until the object is shown, because AddComponent only activates a MonoBehaviour
		// whose object is active in its hierarchy.
		go.SetActive(active);
		return go;
	}

	static T Add<T>(string name, GameObject parent, bool active = true) where T : Component =>
		Obj(name, parent, active).AddComponent<T>();

	static Text Label(string name, GameObject parent, string text = "", bool active = true)
	{
		var t = Add<Text>(name, parent, active);
		t.text = text;
		return t;
	}

	static Button Btn(string name, GameObject parent, UnityAction onClick)
	{
		var go = Obj(name, parent);
		go.AddComponent<Image>();
		var b = go.AddComponent<Button>();
		b.onClick.AddListener(onClick);
		return b;
	}

	/// <summary>A button that closes its dialog, as an editor-wired Cancel does.</summary>
	static Button Close(string name, GameObject dialog) => Btn(name, dialog, () => dialog.SetActive(false));

	static Slider Bar(string name, GameObject parent, float value = 0)
	{
		var s = Add<Slider>(name, parent);
		s.value = value;
		return s;
	}

	static T Art<T>(string name) where T : Object, new() => new T { name = name };

	/// <summary>
	/// Length defaults to 0; only the hurt sound gets one, 0.5 seconds.
	/// </summary>
	static AudioClip Sound(string name, float length = 0) => new AudioClip { name = name, length = length };

	static AnimationClip Clip(string name, float length, WrapMode mode, params (float time, string method)[] events)
	{
		var clip = new AnimationClip { name = name, length = length, wrapMode = mode };
		// Each (time, method) pair becomes an event that calls that method at that time, e.g. (1,
		// "SetInactive") on a one-second clip fires at its end.
		foreach (var (time, method) in events) clip.AddEvent(new AnimationEvent { time = time, functionName = method });
		return clip;
	}

	static Animation Animate(GameObject go, bool auto, params AnimationClip[] clips)
	{
		var a = go.AddComponent<Animation>();
		a.playAutomatically = auto;
		// Clips are stored under their own names, which are the names the zombies' animation
		// fields refer to.
		foreach (AnimationClip c in clips) a.AddClip(c, c.name);
		return a;
	}

	/// <summary>
	/// A unit square in the XY plane, centred on the origin and made of two triangles; every Shape
	/// shares this one mesh.
	/// </summary>
	static readonly Mesh Quad = new Mesh
	{
		name = "placeholder quad",
		vertices = new[] { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(0.5f, 0.5f, 0), new Vector3(-0.5f, 0.5f, 0) },
		triangles = new[] { 0, 2, 1, 0, 3, 2 },
	};

	/// <summary>A placeholder shape with a renderer of the given material.</summary>
	static GameObject Shape(string name, GameObject parent, Material material, Vector3 position)
	{
		var go = Obj(name, parent);
		go.transform.localPosition = position;
		go.AddComponent<MeshFilter>().sharedMesh = Quad;
		go.AddComponent<MeshRenderer>().sharedMaterial = material;
		return go;
	}

	/// <summary>The objects kept across scenes; a second copy destroys itself.</summary>
	static void Managers()
	{
		var go = Obj("Managers");
		go.AddComponent<StatManager>();
		// The ammo manager starts with 51 Glock rounds.
		go.AddComponent<AmmoManager>().glock_ammo = 51;
		go.AddComponent<HZBackButton>();
	}

	// ---- 0: Loading ----

	static void Boot()
	{
		Managers();
		Obj("Loading").AddComponent<Loading>();
	}

	// ---- 1: Menu ----

	static void MenuScene()
	{
		var root = Obj("Menu");
		var menu = root.AddComponent<MenuManager>();
		var store = root.AddComponent<StoreManager>();
		var daily = root.AddComponent<DailyReward>();
		store.cashText = Label("Cash", root);
		// One Text object serves both scripts, so the menu and the store show the same counts.
		store.healthpacksText = menu.healthpacksText = Label("HealthPacks", root);
		store.grenadesText = menu.grenadesText = Label("Grenades", root);

		menu.menuPanel = Obj("MenuPanel", root);
		Btn("Play", menu.menuPanel, menu.Play);
		Btn("Store", menu.menuPanel, menu.Store);
		Btn("Guns", menu.menuPanel, menu.Guns);
		Btn("BuyHealthPack", menu.menuPanel, menu.BuyHealthPack);
		Btn("Back", menu.menuPanel, menu.Back);

		// Built inactive and shared with the store and, below, the gun shop; its NotEnoughMoney
		// script starts only once the dialog is shown.
		var money = Obj("MoneyDialog", root, false);
		var notEnough = money.AddComponent<NotEnoughMoney>();
		notEnough.menuManager = menu;
		Label("MoneyText", money, "Not enough money!");
		Btn("OK", money, notEnough.OK);
		Btn("ToStore", money, notEnough.Store);
		menu.MoneyDialog = store.MoneyDialog = money;

		menu.storePanel = Obj("StorePanel", root, false);
		Btn("Cash10k", menu.storePanel, store.ten_k);
		Btn("Cash50k", menu.storePanel, store.fifty_k);
		Btn("Cash250k", menu.storePanel, store.quarter_million);
		Btn("Cash1M", menu.storePanel, store.million);
		Btn("Grenades1", menu.storePanel, () => store.PurchaseGrenades(1));
		Btn("Grenades5", menu.storePanel, () => store.PurchaseGrenades(5));
		Btn("HealthPacks1", menu.storePanel, () => store.PurchaseHealthpacks(1));
		Btn("HealthPacks5", menu.storePanel, () => store.PurchaseHealthpacks(5));
		Btn("OfferWall", menu.storePanel, store.ShowOfferwall);
		Btn("Back", menu.storePanel, menu.Back);
		// The confirm dialog is a child of the store panel, so it can be active in the hierarchy
		// only while that panel is shown too.
		store.ConfirmDialog = Obj("ConfirmDialog", menu.storePanel, false);
		store.ConfirmText = Label("ConfirmText", store.ConfirmDialog);
		Btn("ConfirmPurchase", store.ConfirmDialog, store.ConfirmPurchase);
		Close("CancelPurchase", store.ConfirmDialog);

		menu.gunsPanel = Obj("GunsPanel", root, false);
		var shop = menu.gunsPanel.AddComponent<Gun_Store>();
		shop.gunNames = new[] { "Glock", "MAC-11", "MP5", "AK-47", "Type 95", "P90", "SAW" };
		// One model per entry of gunNames, in the same order, each with a material named after its
		// gun; ToArray builds them at once rather than when the sequence is first read.
		shop.gunDisplay = shop.gunNames.Select(n => Shape(n + " model", menu.gunsPanel, Art<Material>(n), Vector3.zero)).ToArray();
		shop.gunName = Label("GunName", menu.gunsPanel);
		shop.gunNameShadow = Label("GunNameShadow", menu.gunsPanel);
		shop.gunPriceText = Label("GunPrice", menu.gunsPanel);
		shop.gunPriceTextShadow = Label("GunPriceShadow", menu.gunsPanel);
		shop.capacitySlider = Bar("Capacity", menu.gunsPanel);
		shop.powerSlider = Bar("Power", menu.gunsPanel);
		shop.rateSlider = Bar("Rate", menu.gunsPanel);
		Btn("PreviousGun", menu.gunsPanel, shop.PreviousGun);
		Btn("NextGun", menu.gunsPanel, shop.NextGun);
		shop.buyWeaponBtn = Btn("BuyWeapon", menu.gunsPanel, shop.PurchaseWeapon);
		// The price text is a child of the buy button, so hiding the button hides the text as
		// well.
		shop.buyWeaponText = Label("BuyWeaponText", shop.buyWeaponBtn.gameObject);
		shop.AmmoPanel = Obj("AmmoPanel", menu.gunsPanel);
		shop.ammoCostText = Label("AmmoCost", shop.AmmoPanel);
		shop.ammoQuantityText = Label("AmmoQuantity", shop.AmmoPanel);
		Btn("BuyAmmo", shop.AmmoPanel, shop.BuyAmmo);
		Btn("Back", menu.gunsPanel, menu.Back);
		shop.MoneyDialog = money;
		shop.ConfirmDialog = Obj("GunConfirmDialog", menu.gunsPanel, false);
		shop.ConfirmText = Label("GunConfirmText", shop.ConfirmDialog);
		Btn("ConfirmGun", shop.ConfirmDialog, shop.BuyGun);
		Close("CancelGun", shop.ConfirmDialog);

		menu.levelsPanel = Obj("LevelsPanel", root, false);
		menu.padlock = Art<Sprite>("padlock");
		menu.unlocked = Art<Sprite>("unlocked");
		// Fifteen buttons named Level1 to Level15. Each lambda captures its own i, so Level3 calls
		// StartGame(3).
		menu.levelBtns = Enumerable.Range(0, 15).Select(i => Btn("Level" + (i + 1), menu.levelsPanel, () => menu.StartGame(i + 1))).ToArray();
		Btn("Back", menu.levelsPanel, menu.Back);

		// The loading panel and the offers dialog start shown, unlike the store, guns and levels
		// panels.
		menu.loadingPanel = Obj("LoadingPanel", root);
		Label("LoadingText", menu.loadingPanel, "Loading...");
		menu.TapjoyDialog = Obj("TapjoyDialog", root);
		Label("TapjoyText", menu.TapjoyDialog, "Earn free cash with offers");
		Close("CloseOffers", menu.TapjoyDialog);

		daily.rewardPanel = Obj("RewardPanel", root, false);
		daily.highlightColor = Color.yellow;
		daily.rewards = new[] { 1000, 2000, 3000, 4000, 5000 };
		daily.rewardItems = Enumerable.Range(0, 5).Select(i =>
		{
			var image = Add<Image>("Reward" + (i + 1), daily.rewardPanel);
			// Each caption comes from the matching reward, e.g. index 2 reads "Day 3: $3000".
			Label("Day" + (i + 1), image.gameObject, "Day " + (i + 1) + ": $" + daily.rewards[i]);
			return image;
		}).ToArray();
		Close("CloseReward", daily.rewardPanel);
	}

	// ---- 4: Scores ----

	static void ScoresScene()
	{
		var root = Obj("Scores");
		var scores = root.AddComponent<Scores>();
		scores.statusText = Label("Status", root);
		scores.killsText = Label("Kills", root);
		scores.headshotsText = Label("Headshots", root);
		scores.accuracyText = Label("Accuracy", root);
		scores.accuracySlider = Bar("AccuracyBar", root);
		scores.headshotBonusText = Label("HeadshotBonus", root);
		scores.accuracyBonusText = Label("AccuracyBonus", root);
		scores.totalRewardText = Label("TotalReward", root);
		// Hidden right after it is made, so Continue is missing from the printed buttons until a
		// script shows it again.
		scores.continueBtn = Btn("Continue", root, scores.Menu).gameObject;
		scores.continueBtn.SetActive(false);
	}

	// ---- 2, 3, 5, 6: missions ----

	static void MissionScene(System.Action scenery)
	{
		var lm = Obj("LevelManager", tag: "levelmanager").AddComponent<LevelManager>();
		lm.numberOfZombies = 6;
		// A 500 by 500 slab one unit thick, centred at y -0.5, so its top face lies at y 0.
		var ground = Obj("Ground", tag: "ground").AddComponent<BoxCollider>();
		ground.transform.position = new Vector3(0, -0.5f, 0);
		ground.size = new Vector3(500, 1, 500);

		var player = Obj("Player", tag: "Player");
		player.transform.position = new Vector3(0, 1.7f, 0);
		var near = player.AddComponent<BoxCollider>();
		near.isTrigger = true;
		// The trigger reaches 6 units out on each side of the player and 2 above and below its
		// centre at y 1.7.
		near.size = new Vector3(12, 4, 12);
		player.AddComponent<AudioTrigger>();

		// The camera is a child of the player with no offset, so it sits at the player's 1.7
		// height and moves with the player.
		var camera = Obj("Main Camera", player, tag: "MainCamera");
		camera.AddComponent<Camera>();
		camera.AddComponent<MouseLook>().swipeSensitivity = 100;
		camera.AddComponent<CameraController>();
		// Not played automatically. This one-second shake calls StopAnimation at its end and is
		// given to the gun below as GrenadeCameraShake.
		var shake = Animate(camera, false, Clip("grenade shake", 1, WrapMode.Once, (1, "StopAnimation")));

		var hud = Obj("HUD");
		// In the camera's local space the gun sits 0.3 to the right, 0.3 down and 0.6 ahead.
		var gunObject = Shape("Gun", camera, Art<Material>("glock"), new Vector3(0.3f, -0.3f, 0.6f));
		var gun = gunObject.AddComponent<Gun>();
		gun.camera = camera.transform;
		gun.fireSound = gunObject.AddComponent<AudioSource>();
		gun.fireSound.clip = Sound("gunshot");
		gun.mac_11Audio = Sound("smg shot");
		gun.empty_click = Sound("empty click");
		gun.cocking_sound = Sound("cocking");
		gun.fireAnimation = Animate(gunObject, false, Clip("recoil", 0.1f, WrapMode.Once), Clip("reload", 1, WrapMode.Once));
		gun.GrenadeCameraShake = shake;
		// The six other weapon models hang off the gun object at its origin.
		gun.assault_rifle = Shape("AK-47", gunObject, Art<Material>("ak47"), Vector3.zero);
		gun.mac_11 = Shape("MAC-11", gunObject, Art<Material>("mac11"), Vector3.zero);
		gun.type_95 = Shape("Type 95", gunObject, Art<Material>("type95"), Vector3.zero);
		gun.mp5 = Shape("MP5", gunObject, Art<Material>("mp5"), Vector3.zero);
		gun.saw = Shape("SAW", gunObject, Art<Material>("saw"), Vector3.zero);
		gun.p90 = Shape("P90", gunObject, Art<Material>("p90"), Vector3.zero);
		gun.muzzle_flash = Obj("Muzzle flash", gunObject, false).transform;
		// Seven offsets, each 0.05 further forward than the last; for example, index 2 is (0,
		// 0.05, 0.4).
		gun.FlashPositions = Enumerable.Range(0, 7).Select(i => new Vector3(0, 0.05f, 0.3f + 0.05f * i)).ToArray();
		gun.bullets = Add<ParticleSystem>("Shells", gunObject);
		// Effects made without a parent are turned into prefabs inside Effect, and the gun keeps
		// their transforms.
		gun.SplatterPrefab = Effect("Splatter", 0.5f, "EndAnimation").AddComponent<Splatter>().transform;
		gun.DirtPrefab = Effect("Dirt", 0.5f, "EndAnimation").AddComponent<Dirt_Kick>().transform;
		var headshot = Obj("Headshot");
		Effect("Headshot text", 0.8f, "SetInactive", headshot).AddComponent<HeadshotText>();
		// The headshot text is built as a child, so Effect skips MakePrefab for it. The parent is
		// made a prefab only after the child is attached.
		Engine.MakePrefab(headshot);
		gun.HeadshotPrefab = headshot.transform;
		var explosion = Effect("Grenade explosion", 1.5f, "EndExplosion");
		// This adds a second event at time 0, so ExplosionSound fires at the start of the
		// explosion clip and EndExplosion fires at 1.5 seconds.
		explosion.GetComponent<Animation>().clip.AddEvent(new AnimationEvent { time = 0, functionName = "ExplosionSound" });
		explosion.AddComponent<Grenade>();
		explosion.AddComponent<AudioSource>().clip = Sound("explosion");
		gun.GrenadeExplosionPrefab = explosion.transform;

		// A red square 0.4 ahead of the camera, tagged box. It carries the player's hit box, its
		// hurt sound, and the health and shield bars, which both start full at 1.
		var box = Shape("RedBox", camera, new Material { name = "red", color = new Color(1, 0, 0) }, new Vector3(0, 0, 0.4f));
		box.tag = "box";
		box.AddComponent<AudioSource>().clip = Sound("hurt", 0.5f);
		var redBox = box.AddComponent<RedHitBox>();
		redBox.mainCamera = camera.GetComponent<Camera>();
		redBox.levelManager = lm;
		redBox.healthBar = Bar("Health", hud, 1);
		redBox.shieldBar = Bar("Shield", hud, 1);
		redBox.healthpackText = Label("HealthPackCount", hud);
		redBox.lifeWarning = Label("LifeWarning", hud, "Low health!").gameObject;

		lm.timeRemainingText = Label("TimeRemaining", hud);
		lm.killsText = Label("Kills", hud);
		gun.clipText = Label("Clip", hud);
		gun.ammoText = Label("Ammo", hud);
		gun.grenadeText = Label("GrenadeCount", hud);
		gun.buyAmmoText = Label("BuyAmmoNotice", hud, "Out of ammo! Buy more").gameObject;
		// The price label starts hidden. Its clip plays automatically and calls SetInactive after
		// one second.
		var price = Label("AmmoPrice", hud, "", false);
		price.gameObject.AddComponent<BuyAmmoPopup>();
		Animate(price.gameObject, true, Clip("popup", 1, WrapMode.Once, (1, "SetInactive")));
		gun.AmmoPriceText = price;
		var goal = Label("Goal", hud);
		goal.gameObject.AddComponent<Mission_Type_Text>();
		// The goal text's clip calls KillText at its 3-second end.
		Animate(goal.gameObject, true, Clip("goal", 3, WrapMode.Once, (3, "KillText")));

		// Fire answers the click with FirePistol and its pointer events with gun.pressed and
		// gun.notpressed; the console's press and release commands send only the pointer events.
		var fire = Btn("Fire", hud, gun.FirePistol).gameObject.AddComponent<EventTrigger>();
		fire.pointerDown.AddListener(gun.pressed);
		fire.pointerUp.AddListener(gun.notpressed);
		Btn("Reload", hud, gun.Reload);
		Btn("Grenade", hud, gun.UseGrenade);
		Btn("SwitchGun", hud, gun.CycleGuns);
		Btn("BuyAmmo", hud, gun.BuyAmmo);
		Btn("BuyGrenade", hud, gun.BuyGrenade);
		Btn("Heal", hud, redBox.Heal);
		Btn("Pause", hud, lm.pause);
		lm.pauseMenu = Obj("PauseMenu", hud, false);
		Btn("Resume", lm.pauseMenu, lm.unpause);
		Btn("Menu", lm.pauseMenu, lm.returnToMenu);

		// Four zombie prefabs. The speed lists differ in length, six for Zombie_Type1 and five for
		// each of the others, and every speed gets its own walk clip.
		lm.Zombie1 = Zombie("Zombie_Type1", false, 3f, 2.5f, 1.5f, 1.2f, 1f, 0.8f);
		lm.Zombie2 = Zombie("Zombie_Male", true, 3f, 2.2f, 1.5f, 1.2f, 1f);
		lm.Zombie3 = Zombie("Zombie_Female", true, 2.8f, 2.2f, 1.4f, 1.1f, 0.9f);
		lm.Zombie4 = Zombie("Zombie_Fat", false, 2.5f, 2.1f, 1.2f, 1f, 0.7f);
		// Scenery is built last, after the player and the prefabs; the null-conditional skips it
		// for indices 2 and 6.
		scenery?.Invoke();
	}

	/// <summary>A prefab that ends itself by an animation event at the end of its clip.</summary>
	static GameObject Effect(string name, float length, string endEvent, GameObject parent = null)
	{
		var go = Obj(name, parent);
		// The effect's single clip shares the effect's name and ends with endEvent; for example,
		// Splatter calls EndAnimation at 0.5 seconds.
		Animate(go, true, Clip(name, length, WrapMode.Once, (length, endEvent)));
		if (parent == null) Engine.MakePrefab(go);
		return go;
	}

	static Transform Zombie(string type, bool loopAttack, params float[] walkSpeeds)
	{
		var go = Obj(type, tag: "enemy", layer: 8);
		var body = go.AddComponent<CharacterController>();
		body.center = new Vector3(0, 0.75f, 0);
		// The body spans y 0 to 1.5 (centre 0.75, height 1.5), and the head below spans 1.5 to 2.0
		// (centre 1.75, size 0.5), so the head box sits right on top of the body.
		body.size = new Vector3(0.8f, 1.5f, 0.8f);
		// One looping clip per speed, named after the type and the index, e.g. "Zombie_Male walk
		// 0". walkAnimations lists them in the same order, so index i of both lists belongs
		// together.
		var walks = walkSpeeds.Select((s, i) => Clip(type + " walk " + i, 1, WrapMode.Loop)).ToArray();
		// The action clips use WrapMode.Default; only the walk clips loop.
		Animate(go, false, walks.Concat(new[] { "attack", "attack2", "die", "hit", "idle" }.Select(n => Clip(n, 1, WrapMode.Default))).ToArray());
		var enemy = go.AddComponent<EnemyBehavior>();
		enemy.zombieType = type;
		enemy.loopAttack = loopAttack;
		enemy.walkAnimations = walks.Select(c => c.name).ToArray();
		enemy.walkSpeeds = walkSpeeds;
		enemy.attackAnimation = "attack";
		enemy.secondAttack = "attack2";
		enemy.dieAnimation = "die";
		enemy.hitAnimation = "hit";
		enemy.idleAnimation = "idle";
		enemy.attackRange = 2;
		enemy.deathAudio = new[] { Sound("zombie death") };
		enemy.vocAudio = new[] { Sound("zombie growl"), Sound("zombie moan") };

		enemy.head = Obj("Head", go, tag: "head", layer: 10);
		enemy.head.transform.localPosition = new Vector3(0, 1.75f, 0);
		enemy.head.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
		enemy.head.AddComponent<HeadBehavior>().zombieParent = enemy;

		var skin = Shape("Skin", go, Art<Material>(type), Vector3.zero).AddComponent<Zombie_Textures>();
		skin.skins = new[] { Art<Texture>(type + " skin 1"), Art<Texture>(type + " skin 2"), Art<Texture>(type + " skin 3") };
		// This matches the three skin textures above.
		skin.skinsSize = 3;
		// The zombie is made a prefab only after its head and skin children are attached.
		Engine.MakePrefab(go);
		return go.transform;
	}

	/// <summary>City scenery: buildings of two materials, combined at start.</summary>
	static void City()
	{
		var scenery = Obj("Scenery");
		// The combiner sits on the scenery root, and the buildings become its children afterwards.
		scenery.AddComponent<CombineChildren>();
		Material brick = Art<Material>("brick"), glass = Art<Material>("glass");
		for (int i = 0; i < 6; i++)
			Shape("Building" + i, scenery, i % 2 == 0 ? brick : glass, new Vector3(-30 + 12 * i, 5, 60));
	}

	/// <summary>Office geometry, merged into one mesh at start.</summary>
	static void OfficeGeometry()
	{
		var office = Obj("Office");
		office.AddComponent<Office>();
		for (int i = 0; i < 4; i++)
			Shape("Desk" + i, office, Art<Material>("desk"), new Vector3(-9 + 6 * i, 0.5f, 15));
	}

	// ---- 7: Calibration ----

	static void CalibrationScene()
	{
		// The calibration builder makes the managers as well, so they exist when index 7 is loaded
		// directly.
		Managers();
		var root = Obj("Calibration");
		var calibrate = root.AddComponent<CalibrateAccel>();
		calibrate.missionNumberField = Add<InputField>("MissionNumber", root);
		calibrate.totalKillsText = Label("TotalKills", root);
		calibrate.totalHeadshotsText = Label("TotalHeadshots", root);
		calibrate.lastLevelCompletedText = Label("LastLevel", root);
		// A local helper that makes a toggle and sends its value changes to the given setter.
		Toggle Weapon(string name, UnityAction<bool> set)
		{
			var toggle = Add<Toggle>(name, root);
			toggle.onValueChanged.AddListener(set);
			return toggle;
		}
		calibrate.ak47Toggle = Weapon("Ak47", calibrate.setHasAk47);
		calibrate.mac11Toggle = Weapon("Mac11", calibrate.setHasMac11);
		calibrate.type95Toggle = Weapon("Type95", calibrate.setHasType95);
		calibrate.mp5Toggle = Weapon("Mp5", calibrate.setHasMp5);
		calibrate.sawToggle = Weapon("Saw", calibrate.setHasSaw);
		calibrate.p90Toggle = Weapon("P90", calibrate.setHasP90);
		// Each map gets a kill button and a survive button, which pass true and false
		// respectively.
		Btn("CityKill", root, () => calibrate.City(true));
		Btn("CitySurvive", root, () => calibrate.City(false));
		Btn("WoodsKill", root, () => calibrate.Woods(true));
		Btn("WoodsSurvive", root, () => calibrate.Woods(false));
		Btn("OfficeKill", root, () => calibrate.Office(true));
		Btn("OfficeSurvive", root, () => calibrate.Office(false));
	}

	// ---- 8: LOD sample ----

	static void LodScene()
	{
		var camera = Obj("Main Camera", tag: "MainCamera");
		camera.AddComponent<Camera>();
		for (int i = 0; i < 2; i++)
		{
			var go = Shape("LOD object " + (i + 1), null, Art<Material>("lod sample"), new Vector3(4 * i - 2, 0, 30 + 10 * i));
			// The two objects start 30 and 40 units ahead, each moving toward the camera along -z
			// at 5 units a second.
			go.AddComponent<Rigidbody>().velocity = new Vector3(0, 0, -5);
			var info = go.AddComponent<SimpleLODShowInfo>();
			info.lodSwitcher = go.AddComponent<LODSwitcher>();
			go.AddComponent<SimpleLODTredMill>();
		}
		// The screenshot script is given the level name "LOD".
		Obj("Screenshots").AddComponent<Screenshots>().levelName = "LOD";
	}
}
