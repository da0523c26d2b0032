/*
 * Xunit tests that build enemies and bullets from bare components in the game scene and check
 * their movement, detection, animation, rewards and bullet physics, followed by tests of the sound
 * manager and of the Singleton base classes. Enemy gives a motor with groundSpeed 2, a skeleton
 * and an enemy controller, and Live activates an object and steps once so its components start
 * before the test reads them. Wall and Shot place colliders and bullets at height 5, so x alone
 * decides what overlaps, and Body sums up a bullet's physics as trigger, kinematic and gravity
 * scale.
 */
using System.Linq;
using PathologicalGames;
using Rooster;
using UnityEngine;
using Xunit;
using State = PlatformerMotor2D.MotorState;

public class EnemyTests : SceneTest
{
	static GameObject Enemy(float x, float y = 0)
	{
		var go = Prefabs.Root("Enemy", x, y);
		go.AddComponent<PlatformerMotor2D>().groundSpeed = 2;
		go.AddComponent<SkeletonAnimation>();
		go.AddComponent<EnemyController2D>();
		return go;
	}

	/// <summary>
	/// Live returns the component after the step, so anything set before activation is seen when it
	/// starts.
	/// </summary>
	static T Live<T>(GameObject go) where T : Component
	{
		go.SetActive(true);
		EngineLoop.Step();
		return go.GetComponent<T>();
	}

	static Collider2D Wall(float x, string tag = Tags.UNTAGGED)
	{
		var go = Prefabs.Root("Wall", x, 5);
		go.tag = tag;
		Prefabs.Box<BoxCollider2D>(go, 1, 1, false);
		return Live<BoxCollider2D>(go);
	}

	static T Shot<T>(float x, bool trigger = false) where T : BulletBase
	{
		var go = Prefabs.Root("Bullet", x, 5);
		Prefabs.Bullet(go);
		Prefabs.Box<T>(go, 0.3f, 0.3f, trigger);
		return Live<T>(go);
	}

	static string Body(Component b)
	{
		var body = b.GetComponent<Rigidbody2D>();
		// The result reads like "True True 0": trigger, kinematic, gravity scale.
		return b.GetComponent<Collider2D>().isTrigger + " " + body.isKinematic + " " + body.gravityScale;
	}

	static bool On(Component c) => c.gameObject.activeSelf;

	[Fact]
	public void EnemyFacesAnimatesAndDropsRewards()
	{
		Load(GameScene.Name);
		var go = Enemy(5);
		var bar = go.AddComponent<EnemyHPBar>();
		bar.barMain = Prefabs.Child(go, "Bar");
		bar.barMain.SetActive(false);
		bar.barChild = Prefabs.Add<tk2dClippedSprite>(bar.barMain, "Fill");
		var enemy = Prefabs.Box<EnemyBase>(go, 1, 1, false);
		enemy.rewardCoin = 2;
		enemy.rewardBeam = enemy.rewardLife = 1;
		var skeleton = Live<SkeletonAnimation>(go);
		// Flip, animation, color and time scale are all checked on the skeleton itself, not just
		// on the enemy's fields.
		enemy.FlipFaceAsisX(true);
		enemy.SetAnimationName("idle");
		enemy.SetAnimationState(1, "walk", true);
		enemy.SetColor(Color.green);
		enemy.SetTimeScale(0.5f);
		Assert.True(enemy.FlipFace && skeleton.timeScale == 0.5f);
		Assert.Equal("idle walk walk", skeleton.AnimationName + " " + skeleton.state.GetCurrent(1).animationName + " " + enemy.GetStateAnimation());
		Assert.Equal(Color.green, skeleton.skeleton.color);
		var motor = go.GetComponent<PlatformerMotor2D>();
		enemy.DeactiveMotorPlatform();
		Assert.False(motor.enabled);
		enemy.ActiveMotorPlatform();
		enemy.DeacticePlayerPlatform();
		Assert.True(motor.enabled && !go.GetComponent<EnemyController2D>().enabled);

		// The second Show while the bar is visible leaves its width at 0.3 from the first; the bar
		// hides again within 0.5 s.
		bar.Show(30, 100);
		bar.Show(60, 100);
		Assert.True(bar.barMain.activeSelf && bar.barChild.ClipRect.width == 0.3f);
		EngineLoop.Run(0.5f);
		Assert.False(bar.barMain.activeSelf);

		// The counts cover all coins and beams in the scene, not only the dropped ones.
		enemy.AddReward();
		Assert.Equal(3, Object.FindObjectsOfType<Coin>().Length);
		Assert.Equal(2, Object.FindObjectsOfType<Beam>().Length);
		var life = Find<Life>().transform;
		// The life pickup appears at the enemy's x 5, 0.6 up, and rises above 1.5 within 0.3 s.
		Assert.True(life.position == new Vector3(5, 0.6f));
		EngineLoop.Run(0.3f);
		Assert.True(life.position.y > 1.5f);
	}

	[Fact]
	public void EnemyControllerWalksStopsRevertsJumps()
	{
		Load(GameScene.Name);
		var go = Enemy(-5);
		var control = Live<EnemyController2D>(go);
		var motor = go.GetComponent<PlatformerMotor2D>();
		// Move steps one frame first so the controller's latest call has reached the motor.
		float Move() { EngineLoop.Step(); return motor.normalizedXMovement; }
		control.MoveRight();
		Assert.Equal(1, Move());
		control.MoveLeft();
		Assert.Equal(-1, Move());
		control.StopWalk();
		Assert.Equal(0, Move());
		control.Walk();
		control.ResetWalk();
		Assert.Equal(0, Move());
		control.MoveLeft();
		// RevertWalk turns a left walk into a right one.
		control.RevertWalk();
		Assert.Equal(1, Move());
		EngineLoop.Run(0.5f);
		// Walking right 0.5 s at groundSpeed 2 moves from x -5 to -4.
		Assert.Equal(-4, go.transform.position.x, 3);
		control.MoveFast(2);
		// Each MoveFast scales the base speed, not the current one: 2 × 1.5 gives 3, not 6.
		control.MoveFast(1.5f);
		Assert.Equal(3, motor.groundSpeed);
		control.ResetMoveFast();
		Assert.Equal(2, motor.groundSpeed);

		control.Jump();
		EngineLoop.Step();
		Assert.Equal(State.Jumping, motor.motorState);
		EngineLoop.Run(1);
		Assert.Equal(State.OnGround, motor.motorState);
		// After landing, JumpUp then Jump starts a new jump.
		control.JumpUp();
		control.Jump();
		EngineLoop.Step();
		Assert.Equal(State.Jumping, motor.motorState);
	}

	/// <summary>
	/// A detector enemy has a tracker of range 1.5 linked to an EnemyAI of the given type and an
	/// attack AI.
	/// </summary>
	static PlatformerMotor2D Detector(float x, float y = 0, EnemyAIType type = EnemyAIType.Walk_Detected)
	{
		var go = Enemy(x, y);
		go.AddComponent<TargetTracker>().range = 1.5f;
		var ai = go.AddComponent<EnemyAI>();
		ai.aiType = type;
		go.AddComponent<EnemyAttackAI>().enemyAI = ai;
		return Live<PlatformerMotor2D>(go);
	}

	[Fact]
	public void EnemiesDetectThePlayer()
	{
		Load(GameScene.Name);
		var ahead = Detector(4);
		var behind = Detector(-1);
		var silent = Detector(0, 2.5f, EnemyAIType.Slient_Detected).GetComponent<EnemyController2D>();
		EngineLoop.Run(0.1f);
		// The enemy at x -1 walks right toward the player within 0.1 s.
		Assert.Equal(1, behind.normalizedXMovement);
		Do("jump", "wait 0.3");
		// The silent detector, 2.5 above the start, stays still 0.3 s into the player's jump and
		// walks by 0.9 s.
		Assert.False(silent.IsWalk);
		Do("wait 0.6");
		Assert.True(silent.IsWalk);
		Do("right", "wait 0.3", "release", "wait 0.1");
		// After the player walks right 0.3 s, the enemy at x 4 walks left toward it.
		Assert.Equal(-1, ahead.normalizedXMovement);
	}

	[Fact]
	public void BossBulletsFlyAtThePlayerAndExplodeOnGround()
	{
		Load(GameScene.Name);
		var name = EncryptManager.decode("OC0YQgEQBzUwABweHA==");
		var bullet = PoolUtils.Spawn<BulletBoss>(name, new Vector3(-3, 3), Quaternion.identity);
		// MovePath(5) sends the bullet at the player; 0.5 s later it is gone, stopped at (0, 0.4).
		bullet.MovePath(5);
		Do("right", "wait 0.5", "release");
		Assert.False(On(bullet));
		Assert.True(bullet.transform.position == new Vector3(0, 0.4f));

		bullet = PoolUtils.Spawn<BulletBoss>(name, new Vector3(5, -1), Quaternion.identity);
		// A bullet spawned at (5, -1) is gone after one step, leaving an explosion at that point.
		EngineLoop.Step();
		Assert.False(On(bullet));
		Assert.True(Find<Explosion>().transform.position == new Vector3(5, -1));
	}

	[Fact]
	public void EnemyBulletsTakeTheirPhysics()
	{
		Load(GameScene.Name);
		var shots = new[] { Shot<BulletEnemy>(-20), Shot<BulletEnemy>(-5), Shot<BulletEnemy>(-10, true), Shot<BulletEnemy>(-15, true) };
		for (int i = 0; i < 4; i++)
			shots[i].Action((EnemyShootType)i, i == 2, 6, shots[i].transform);
		// Types 0 and 1 become kinematic triggers without gravity; types 2 and 3 become solid
		// bodies with gravity scale 1.
		Assert.Equal("True True 0|True True 0|False False 1|False False 1", string.Join("|", shots.Select(Body)));
		// The wall at x -20 overlaps shot 0, which is gone by the wall's first step.
		var wall = Wall(-20);
		Assert.False(On(shots[0]));
		var cannon = shots[2].GetComponent<Rigidbody2D>().velocity;
		var stone = shots[3].GetComponent<Rigidbody2D>().velocity;
		Assert.True(cannon.x == 6 && shots[2].transform.localScale.x == -1);
		// The cannon shot starts at 6 across and 5 up; 0.1962 is 9.81 × 0.02, one frame of gravity
		// at scale 1.
		Assert.Equal(5 - 0.1962f, cannon.y, 3);
		// The stone's horizontal speed varies within -8 to -4, and it starts 8 up.
		Assert.InRange(stone.x, -8, -4);
		Assert.Equal(8 - 0.1962f, stone.y, 3);
		// The stone ignores the untagged wall both as trigger and as collision; the cannon shot is
		// despawned by it.
		shots[3].OnTriggerEnter2D(wall);
		shots[3].OnCollisionEnter2D(new Collision2D { collider = wall });
		shots[2].OnCollisionEnter2D(new Collision2D { collider = wall });
		Assert.True(On(shots[3]) && !On(shots[2]));
		// Shots 1 and 3 last about 4 s: alive at 3.9 s, gone at 4.1 s.
		EngineLoop.Run(3.9f);
		Assert.True(On(shots[1]) && On(shots[3]));
		EngineLoop.Run(0.2f);
		Assert.False(On(shots[1]) || On(shots[3]));
	}

	[Fact]
	public void KameMakesTheBossJumpAndStops()
	{
		Load(GameScene.Name);
		Do("right", "wait 0.7", "release", "fire", "wait 0.1");
		// A beam fired after walking 0.7 s makes the boss jump.
		Assert.Equal(State.Jumping, Find<BossTenshinhan>().GetComponent<PlatformerMotor2D>().motorState);

		// The four walls vary by tag and layer, and each Kame but the last is spawned on one of
		// them; the last flies free at speed 10.
		var walls = new[] { Wall(-5), Wall(-8, EncryptManager.decode("ChsIQy8aCw==")), Wall(-11, EncryptManager.decode("IAcYQAY=")), Wall(-14) };
		walls[0].gameObject.layer = walls[1].gameObject.layer = LayerMask.NameToLayer(EncryptManager.decode("MBsMWgQWUy0cGQYfQQwCHEAD"));
		var kames = new[] { -5, -8, -11, -14, -20 }.Select(x => PoolUtils.Spawn<BulletKame>("BulletKame", new Vector3(x, 5), Quaternion.identity)).ToList();
		kames[4].Move(-1, 10);
		EngineLoop.Step();
		// The Kames on the first and third walls are gone after one step; the others stay.
		Assert.Equal(new[] { false, true, false, true, true }, kames.Select(On));
		EngineLoop.Run(1.4f);
		// The free Kame lasts about 1.5 s.
		Assert.True(On(kames[4]));
		EngineLoop.Run(0.2f);
		Assert.False(On(kames[4]));
	}

	[Fact]
	public void GunBulletsSetUpAndLastTwoSeconds()
	{
		Load(GameScene.Name);
		var types = (AttackType[])System.Enum.GetValues(typeof(AttackType));
		// Each attack type gets its own tree-gun bullet at x -2 times its value, so none overlap.
		var trees = types.Select(t => Shot<BulletTreeGun>(-2 * (int)t)).ToList();
		var cannon = Shot<BulletCannonGun>(-20);
		cannon.Move(null, 3, CannonAttackType.Ns_Di_Bo_Down);
		for (int i = 0; i < types.Length; i++)
			trees[i].Move(null, 3, types[i]);
		var all = trees.Append<BulletBase>(cannon).ToList();
		// Entries follow the AttackType order, with the cannon bullet last.
		Assert.Equal("True True 0|False False 1|False False 1|False True 1|False False 1|True True 0", string.Join("|", all.Select(Body)));
		// All gun bullets last about 2 s.
		EngineLoop.Run(1.9f);
		Assert.True(all.All(On));
		EngineLoop.Run(0.2f);
		Assert.DoesNotContain(all, On);
	}
}

/// <summary>
/// A bare Singleton subclass, so the base class's find, make and destroy rules can be checked on a
/// type no scene uses.
/// </summary>
public class SingletonProbe : Singleton<SingletonProbe> { }

public class SoundAndSingletonTests : SceneTest
{
	static readonly string Theme = EncryptManager.decode("FwYASzIBGgsZ"), Click = EncryptManager.decode("ARoZWgIbLAseBgwG");

	/// <summary>
	/// SingleOrDefault throws if two sources hold the same clip, so each check also proves the clip
	/// plays on just one source.
	/// </summary>
	static AudioSource Source(string clip) => Object.FindObjectsOfType<AudioSource>().SingleOrDefault(s => s.clip.name == clip);

	[Fact]
	public void SoundPlaysLayersAndStopsMusic()
	{
		Load(GameScene.Name);
		var sound = SoundManager.Instance;
		sound.musics.Add(new AudioClip { name = "b" });
		sound.PlayMusic(Theme);
		// The second argument decides whether other music keeps playing and the third whether the
		// clip loops.
		sound.PlayMusic("b", true, false);
		Assert.True(Source(Theme).isPlaying && Source(Theme).loop && Source("b").isPlaying && !Source("b").loop);
		sound.StopMusic("b");
		Assert.True(Source(Theme).isPlaying && !Source("b").isPlaying);
		sound.PlayMusic("b", false);
		Assert.True(!Source(Theme).isPlaying && Source("b").isPlaying);
		sound.StopAllMusic();
		Assert.False(Source("b").isPlaying);
		sound.PlaySound(Click);
		Assert.True(Source(Click).isPlaying);
	}

	[Fact]
	public void SoundOffPlaysNothingAndButtonsToggle()
	{
		Load(GameScene.Name);
		var sound = SoundManager.Instance;
		var ui = sound.gameObject.AddComponent<UISprite>();
		var tk = sound.gameObject.AddComponent<tk2dSprite>();
		string Shown() => ui.spriteName + tk.spriteName;
		sound.PlayMusic(Theme);
		// Toggling sound off shows "off" on both button kinds, saves 0, and makes PlaySound create
		// no source.
		sound.ChangeButtonSoundNGUI(ui, "on", "off");
		sound.ChangStatusSoundToolKit2D(tk, "on", "off");
		sound.PlaySound(Click);
		Assert.Null(Source(Click));
		Assert.Equal(0, PlayerPrefs.GetInt(EncryptManager.decode("EAAYQAk=")));
		Assert.Equal("offoff", Shown());
		// Toggling again turns sound back on and both buttons show "on".
		sound.ChangeButtonSoundToolKit2D(tk, "on", "off");
		sound.ChangeStatusSoundNGUI(ui, "on", "off");
		Assert.Equal("onon", Shown());

		// With music toggled off, PlayMusic leaves the theme silent.
		sound.ChangeButtonMusicToolKit2D(tk, "on", "off");
		sound.PlayMusic(Theme);
		Assert.False(Source(Theme).isPlaying);
		sound.ChangeStatusMusicNGUIStart(ui, "on", "off");
		Assert.Equal("offoff", Shown());
		sound.ChangeButtonMusicNGUI(ui, "on", "off");
		sound.ChangeStatusMusicToolKit2DStart(tk, "on", "off");
		Assert.Equal("onon", Shown());
	}

	[Fact]
	public void SingletonsFindOrMakeTheirOne()
	{
		Load(ShopScene.Name);
		// Instance makes a GameManager when none exists; the shop scene load destroys it, and the
		// game scene's own is found instead.
		var made = SingletonGame<GameManager>.Instance;
		Assert.NotNull(made);
		Load(GameScene.Name);
		Assert.True(made == null);
		Assert.Same(Find<GameManager>(), SingletonGame<GameManager>.Instance);
		var placed = new GameObject().AddComponent<SingletonProbe>();
		Assert.Same(placed, Singleton<SingletonProbe>.Instance);
		var copy = new GameObject().AddComponent<SingletonProbe>();
		// A second probe is destroyed one frame after it wakes, and the first stays.
		EngineLoop.Step();
		Assert.True(copy == null && placed != null);
		// A copy found before the kept instance wakes only after a scene load.
		var late = new GameObject();
		late.SetActive(false);
		Object.DontDestroyOnLoad(late);
		copy = late.AddComponent<SingletonProbe>();
		Load(ShopScene.Name);
		var kept = Singleton<SingletonProbe>.Instance;
		Load(GameScene.Name);
		// The placed probe dies with its scene, while the one made during the shop scene survives
		// the next load.
		Assert.True(placed == null && kept != null);
		Assert.Same(kept, Singleton<SingletonProbe>.Instance);
		late.SetActive(true);
		EngineLoop.Step();
		// Once the late copy wakes it finds the kept instance and is destroyed.
		Assert.True(copy == null && kept != null);
	}
}
