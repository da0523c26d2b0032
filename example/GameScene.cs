/*
 * Builds the boss level as a tree of inactive roots and activates them together at the end, so no
 * component on them starts until everything it references exists. FillPool runs first and maps
 * each name the level spawns to the Prefabs builder that PoolUtils calls when no inactive object
 * of that name is free. Hud, Popups and Boss each build one subtree and return its root for the
 * shared roots list, and Boss also appends its waypoint root to that list. The sound manager and
 * the confirm popup are activated inside Prefabs instead of through the list.
 */
using System.Collections.Generic;
using PathologicalGames;
using Rooster;
using UnityEngine;

/// <summary>
/// The level with Boss Tenshinhan, built as Unity loads the scene: objects inactive while their
/// fields are filled, then all activated, and the pool's prefabs listed.
/// </summary>
public static class GameScene
{
	/// <summary>
	/// Program.Register uses this same value as the key in EngineLoop.Scenes and
	/// Application.LoadLevel is given it, so the two always match.
	/// </summary>
	public static readonly string Name = EncryptManager.decode("Lg4EQCoUHg0hDAoDSw==");

	public static void Build()
	{
		var roots = new List<GameObject>();
		// FillPool clears the registry before refilling it, so builders registered by an earlier
		// Build don't remain.
		FillPool();

		var player = Prefabs.Player();
		roots.Add(player);

		var camera = Prefabs.Root("Main Camera", 0, 0);
		var follow = camera.AddComponent<SmoothFollow>();
		// isFollow is set here, so SmoothFollow eases toward the player from the first frame.
		follow.target = player.transform;
		follow.isFollow = true;
		roots.Add(camera);

		// The first array becomes the music list and every later argument becomes a sound.
		Prefabs.Sound(new[] { EncryptManager.decode("FwYASzIBGgsZ") },
			EncryptManager.decode("ARoZWgIbLAseBgwG"), EncryptManager.decode("FwoDcR4eGgQeXg=="),
			EncryptManager.decode("FwoDcR4eGgQeXQ=="), EncryptManager.decode("FwoDcR4eGgQeXA=="),
			EncryptManager.decode("FwoDcQUcBw=="), EncryptManager.decode("FQoyRhgHBw=="),
			EncryptManager.decode("BwoLSwwB"));

		roots.Add(Hud());

		var managers = Prefabs.Root("Managers");
		Prefabs.Add<GameManager>(managers, "GameManager").level = 1;
		var level = Prefabs.Add<LevelManager>(managers, "LevelManager");
		// LimitBeam starts at 1 to match the single Beam pickup placed below, and Beam.Collect
		// lowers it by one.
		level.time = 120;
		level.LimitBeam = 1;
		Prefabs.Add<BeginPoint>(managers, "BeginPoint");
		var bossHP = Prefabs.Add<BossHP>(managers, "BossHP");
		// BossHP.Show clips this child's width to hp/maxHP.
		bossHP.bar = Prefabs.Add<tk2dClippedSprite>(bossHP.gameObject, "Bar");
		var help = Prefabs.Add<PanelHelp>(managers, "PanelHelp");
		help.transform.localPosition = new Vector3(0, -10, 10);
		help.txtHelp = Prefabs.Add<tk2dTextMesh>(help.gameObject, "Text");
		roots.Add(managers);
		roots.Add(Popups());

		var ground = Prefabs.Root("Ground", 50, -1);
		Prefabs.Box<BoxCollider2D>(ground, 200, 1, false);
		roots.Add(ground);
		roots.Add(Prefabs.Pickup<Coin>("Coin"));
		// The last element is the pickup just added, which Prefabs.Root left at the origin.
		roots[roots.Count - 1].transform.position = new Vector3(2, 0);
		roots.Add(Prefabs.Pickup<Beam>("Beam"));
		roots[roots.Count - 1].transform.position = new Vector3(3.5f, 0);
		// Boss adds the BossPoints root to roots before returning, so the points are activated too
		// and the boss comes last.
		roots.Add(Boss(roots));

		// Roots activate in list order, so the player's components start before those of the HUD,
		// the managers and the boss.
		foreach (var root in roots)
			root.SetActive(true);
		Prefabs.Confirm();
	}

	// Every name this scene spawns, each with the prefab it is built from.
	static void FillPool()
	{
		PoolUtils.prefabs.Clear();
		PoolUtils.prefabs[EncryptManager.decode("MAADSQIeBjgeDhYIXA==")] = Prefabs.Player;
		PoolUtils.prefabs["BulletKame"] = Prefabs.Kame;
		// All four decoded names share the boss-bullet builder, so each name keeps its own pool of
		// identical bullets.
		foreach (var name in new[] { "OC0YQgEQBzUwABweHA==", "OC0YQgEQBzUwABweGg==", "OC0YQgEQBzUwABweHQ==", "OC0YQgEQBzUwABweGw==" })
			PoolUtils.prefabs[EncryptManager.decode(name)] = Prefabs.BossBullet;
		PoolUtils.prefabs[EncryptManager.decode("OCoLSAgWBzU0Bh0IHA==")] = Prefabs.Effect;
		foreach (var name in Constants.ExplosionArrs)
			PoolUtils.prefabs[name] = Prefabs.Effect;
		// Builders that need an argument are wrapped in lambdas to fit Func<GameObject>, and both
		// decoded names here build a Beam pickup.
		PoolUtils.prefabs[EncryptManager.decode("OC0ITwAo")] = () => Prefabs.Pickup<Beam>("Beam");
		PoolUtils.prefabs[EncryptManager.decode("OC0ITwA3HBAv")] = () => Prefabs.Pickup<Beam>("Beam");
		PoolUtils.prefabs[EncryptManager.decode("OCwCRwMGMQcKMg==")] = () => Prefabs.Pickup<Coin>("Coin");
		PoolUtils.prefabs[EncryptManager.decode("OCMESAg3HBAv")] = () => Prefabs.Pickup<Life>("Life");
	}

	static GameObject Hud()
	{
		var hud = Prefabs.Root("HUD");
		var controller = hud.AddComponent<ControllerManager>();
		controller.buttonLeft = Button(hud, "ButtonLeft", -8, -4);
		controller.buttonRight = Button(hud, "ButtonRight", -6, -4);
		controller.buttonRight1 = Button(hud, "ButtonRight1", -4, -4);
		controller.buttonJump = Button(hud, "ButtonJump", 8, -2);
		controller.buttonFire = Button(hud, "ButtonFire", 6, -4);
		controller.buttonFighting = Button(hud, "ButtonFighting", 8, -4);
		controller.lifeList = new List<LifeAndPowerIcon>();
		// Status counts a life as an icon whose Full child is active, and counts a slot as an icon
		// that is itself active.
		foreach (var slot in Prefabs.Children(hud, "Life", 6, 0.5f))
		{
			var icon = slot.AddComponent<LifeAndPowerIcon>();
			icon.child = Prefabs.Child(slot, "Full");
			controller.lifeList.Add(icon);
		}
		controller.bean = Prefabs.Add<tk2dTextMesh>(hud, "TextBeam", -4, 5);
		controller.panelCoin = Prefabs.Child(hud, "PanelCoin", 4, 5).transform;
		controller.txtCoin = Prefabs.Add<tk2dTextMesh>(controller.panelCoin.gameObject, "TextCoin");
		controller.txtTimer = Prefabs.Add<tk2dTextMesh>(hud, "TextTimer", 0, 5);
		controller.tutorial = Prefabs.Child(hud, "Tutorial");
		controller.buttonSkip = Button(controller.tutorial, "ButtonSkip", 0, 0);
		controller.etcLeft = Prefabs.Add<ETCButton>(hud, "JoystickLeft", -8, -2);
		controller.etcRight = Prefabs.Add<ETCButton>(hud, "JoystickRight", -6, -2);
		var backgrounds = Prefabs.Child(hud, "Backgrounds");
		// With step 0, all five worlds sit at x 0, and all start hidden. Each bgNs array holds one
		// world, so bg1s holds worlds[0] and bg5s holds worlds[4].
		var worlds = Prefabs.Children(backgrounds, "World", 5, 0);
		foreach (var world in worlds)
			world.SetActive(false);
		controller.bg1s = new[] { worlds[0] };
		controller.bg2s = new[] { worlds[1] };
		controller.bg3s = new[] { worlds[2] };
		controller.bg4s = new[] { worlds[3] };
		controller.bg5s = new[] { worlds[4] };
		return hud;
	}

	static tk2dButton Button(GameObject parent, string name, float x, float y)
	{
		var button = Prefabs.Add<tk2dButton>(parent, name, x, y);
		// The sprite goes on the button's own object, not on a child.
		button.gameObject.AddComponent<tk2dSprite>();
		return button;
	}

	static GameObject Popups()
	{
		var ui = Prefabs.Root("UIMain");
		var main = ui.AddComponent<UIMainManager>();
		var defeatParent = Prefabs.Child(ui, "Defeat");
		main.popupDefeat = Prefabs.Add<PopupDefeat>(defeatParent, "PopupDefeat");
		main.popupDefeat.txtCoin = Prefabs.Add<UILabel>(main.popupDefeat.gameObject, "TextCoin");
		main.popupDefeat.panelButton = Prefabs.Child(main.popupDefeat.gameObject, "Buttons").transform;
		main.popupDefeat.gridButton = main.popupDefeat.panelButton.gameObject.AddComponent<UIGrid>();
		main.popupDefeat.gameObject.SetActive(false);
		// ShowPopupDefeat reactivates the parent and then the popup, and Program.Open checks
		// activeInHierarchy, so both must be active for the popup to count as open.
		defeatParent.SetActive(false);

		main.popupFinishBoss = Prefabs.Add<PopupFinishBoss>(ui, "PopupFinishBoss");
		var finish = main.popupFinishBoss;
		finish.buttonTouch = Prefabs.Child(finish.gameObject, "ButtonReceive", 0, -600).transform;
		finish.lightS = Prefabs.Child(finish.gameObject, "Light");
		finish.mainFull = Prefabs.Child(finish.gameObject, "MainFull");
		finish.lightS.SetActive(false);
		finish.mainFull.SetActive(false);
		// Star0 to Star4 are placed at x 0, 100, 200, 300 and 400. Each starts fully transparent
		// and inactive.
		finish.stars = Prefabs.Children(finish.gameObject, "Star", 5, 100);
		foreach (var star in finish.stars)
		{
			star.AddComponent<UISprite>().color = new Color(1, 1, 1, 0);
			star.AddComponent<TweenAlpha>();
			star.AddComponent<TweenScale>();
			star.SetActive(false);
		}
		finish.gameObject.SetActive(false);

		main.popupVictory = Prefabs.Child(ui, "PopupVictory");
		main.popupVictory.SetActive(false);
		main.block = Prefabs.Child(ui, "Block");
		main.block.SetActive(false);
		return ui;
	}

	static GameObject Boss(List<GameObject> roots)
	{
		var go = Prefabs.Root("BossTenshinhan", 8, 0);
		go.tag = EncryptManager.decode("IAcYQAY=");
		go.AddComponent<PlatformerMotor2D>();
		go.AddComponent<SkeletonAnimation>();
		go.AddComponent<EnemyController2D>();
		go.AddComponent<TargetTracker>().range = 2;
		go.AddComponent<BossAI>();
		// Box adds a 1 by 2 solid collider and returns the BossTenshinhan it creates.
		var boss = Prefabs.Box<BossTenshinhan>(go, 1, 2, false);
		boss.HP = 160;
		boss.bulletSpeed = 5;
		boss.fireRate = 0.5f;
		boss.numberShoot = 4;
		boss.numberStar = 3;
		boss.timeSpawnBeam = 5;
		boss.fireAnimation = "fire";
		boss.hitAnimation = "hit";
		boss.deathAnimation = "death";
		boss.gunTip = Prefabs.Child(go, "GunTip", 0.51f).transform;
		boss.FireBoss = Prefabs.Child(go, "FireBoss");
		boss.FireBoss.SetActive(false);
		// The points are a separate root at the origin, so their local positions are world
		// positions that stay fixed while the boss moves. Stand1 at (8,0) is where the boss
		// starts.
		var points = Prefabs.Root("BossPoints");
		boss.pointStand1 = Prefabs.Child(points, "Stand1", 8, 0).transform;
		boss.pointStand2 = Prefabs.Child(points, "Stand2", 14, 0).transform;
		boss.pointFly = Prefabs.Child(points, "Fly", 11, 4).transform;
		boss.pointBullet1 = Prefabs.Child(points, "Bullet1", 9, 3).transform;
		boss.pointBullet2 = Prefabs.Child(points, "Bullet2", 13, 3).transform;
		roots.Add(points);
		return go;
	}
}
