/*
 * Xunit tests that play the game scene through the player's controls and read the result from the
 * status line of Program.Status, from saved values and from the UI. They cover movement and
 * jumping, beams and the fire button, fighting, lives, coins and pickups, checkpoints, death with
 * the defeat popup and revive, and winning. C and Main look their object up on every use, so they
 * stay right after Load or a reload replaces the scene.
 */
using UnityEngine;
using Xunit;

public class GameSceneTests : SceneTest
{
	static ControllerManager C { get { return Find<ControllerManager>(); } }
	static UIMainManager Main { get { return Find<UIMainManager>(); } }

	static void Has(string part)
	{
		// The status line is matched by substring, so callers pad the part with spaces to avoid
		// partial matches.
		Assert.Contains(part, Program.Status());
	}

	static float X()
	{
		return C.songoku.transform.position.x;
	}

	static string Sprite(tk2dButton button)
	{
		return button.GetComponent<tk2dSprite>().spriteName;
	}

	// Dies and lets the defeat popup open.
	static void Lose()
	{
		Load(GameScene.Name);
		C.songoku.Death();
		// The 1.1 s wait lets the defeat popup open.
		EngineLoop.Run(1.1f);
	}

	[Fact]
	public void LevelStartShowsTheSave()
	{
		Load(GameScene.Name);
		var c = C;
		Has(" lives 3/3 beam 0 coin 0 ");
		// With no beams, the fire button is moved off screen.
		Assert.False(Program.OnScreen(c.buttonFire.transform));
		Assert.True(c.bg1s[0].activeSelf);
		Assert.False(c.bg3s[0].activeSelf);
		Assert.False(c.tutorial.activeSelf);
		GameSharedPref.SetCoin(7);
		GameSharedPref.SetLife(1);
		// Reloading directly, not with Load, keeps the saved coins and life; the saved life of 1
		// shows as 4/4, one more than the fresh 3/3, and switches the background set.
		Application.LoadLevel(GameScene.Name);
		Find<GameManager>().test = true;
		EngineLoop.Step();
		Has(" lives 4/4 beam 0 coin 7 ");
		Assert.True(C.bg3s[0].activeSelf);
		Assert.False(C.bg1s[0].activeSelf);
	}

	[Fact]
	public void JoystickAndArrowsMoveThePlayer()
	{
		Load(GameScene.Name);
		var c = C;
		Do("right", "wait 0.5");
		// Holding right 0.5 s reaches x 4; after release the player glides on to 4.16 in 0.2 s.
		Assert.Equal(4f, X(), 2);
		Assert.Equal(EncryptManager.decode("EQYKRhkqER0GGwADcQMMDUcBCg=="), Sprite(c.buttonRight));
		Do("release", "wait 0.2");
		Assert.Equal(4.16f, X(), 2);
		Assert.Equal(EncryptManager.decode("EQYKRhkqER0GGwAD"), Sprite(c.buttonRight));
		c.OnClickMoveLeftDown(c.buttonLeft);
		EngineLoop.Run(0.2f);
		Assert.Equal(EncryptManager.decode("DwoLWjIXBhwGAAEyTwEbEFgS"), Sprite(c.buttonLeft));
		c.OnClickMoveLeftUp(c.buttonLeft);
		EngineLoop.Run(0.1f);
		Assert.Equal(EncryptManager.decode("DwoLWjIXBhwGAAE="), Sprite(c.buttonLeft));
		// Holding left 0.3 s brings the player back to 2.56.
		Assert.Equal(2.56f, X(), 2);
		c.songoku.isSaiyan = true;
		Do("right", "wait 0.2");
		// With isSaiyan set, the right arrow no longer moves the player.
		Assert.Equal(2.56f, X(), 2);
	}

	[Fact]
	public void JumpButtonJumpsOncePerPress()
	{
		Load(GameScene.Name);
		var jump = C.buttonJump;
		var player = C.songoku.transform;
		jump.Press();
		EngineLoop.Run(0.2f);
		Assert.True(player.position.y > 0.5f);
		// Holding the button does not jump again: the player is back on the ground after 1.2 s.
		EngineLoop.Run(1f);
		Assert.Equal(0f, player.position.y, 3);
		jump.Release();
		Do("jump", "wait 0.2");
		Assert.True(player.position.y > 0.5f);
	}

	[Fact]
	public void FireButtonFiresAPickedBeam()
	{
		Load(GameScene.Name);
		var c = C;
		// Walking right 0.45 s picks up a beam; turning left makes the next Kame face left.
		Do("right", "wait 0.45", "release", "left", "release");
		Has(" beam 1 ");
		Assert.True(Program.OnScreen(c.buttonFire.transform));
		Do("fire");
		var kame = Find<BulletKame>();
		Assert.True(kame.transform.position == c.songoku.gunTip.position);
		Assert.Equal(-1f, kame.transform.localScale.x);
		Has(" beam 0 ");
		Assert.False(Program.OnScreen(c.buttonFire.transform));
	}

	[Fact]
	public void FireButtonStaysWhileBeamsAreLeft()
	{
		Load(GameScene.Name);
		var c = C;
		var fire = c.buttonFire.transform;
		c.UpdateBeam(2, null);
		Assert.True(Program.OnScreen(fire));
		Do("fire");
		Has(" beam 1 ");
		Assert.True(Program.OnScreen(fire));
		Do("fire", "fire");
		Has(" beam 0 ");
		Assert.False(Program.OnScreen(fire));
		// A third fire with no beam left spawns nothing, so only two Kames exist.
		Assert.Equal(2, Object.FindObjectsOfType<BulletKame>().Length);
	}

	[Fact]
	public void FightingHurtsTheBoss()
	{
		Load(GameScene.Name);
		var box = C.songoku.boxFighting;
		// The fight box is on at once and off again within 0.3 s; the fight leaves the boss at 120
		// HP.
		Do("right", "wait 0.85", "release", "fight");
		Assert.True(box.activeSelf);
		Assert.Equal(120f, Find<BossTenshinhan>().HP);
		Do("wait 0.3");
		Assert.False(box.activeSelf);
	}

	[Fact]
	public void LivesCoinsAndTheCoinPanel()
	{
		Load(GameScene.Name);
		var c = C;
		var called = false;
		c.UpdateLife(-1, null);
		Has(" lives 2/3 ");
		// Gaining 5 lives caps at the maximum of 3 and still runs the callback.
		c.UpdateLife(5, () => called = true);
		Assert.True(called);
		Has(" lives 3/3 ");
		c.ResetLife();
		Has(" lives 1/3 ");
		c.UpdateCoin(2);
		c.UpdateCoin(1);
		Assert.Equal(3, GameSharedPref.GetCoin());
		Has(" coin 3 ");
		// A second shake within 0.06 s still ends at scale one within 0.36 s.
		c.ShakePanelCoin();
		EngineLoop.Run(0.06f);
		c.ShakePanelCoin();
		EngineLoop.Run(0.06f);
		Assert.False(c.panelCoin.localScale == Vector3.one);
		EngineLoop.Run(0.3f);
		Assert.True(c.panelCoin.localScale == Vector3.one);
	}

	[Fact]
	public void DeathComesAtZeroLivesAndOnlyOnce()
	{
		Load(GameScene.Name);
		var c = C;
		var popup = Main.popupDefeat;
		// Losing 2 of 3 lives leaves the player alive; the third loss kills it.
		c.UpdateLife(-2, null);
		Assert.False(c.songoku.isDie);
		c.UpdateLife(-1, null);
		Assert.True(c.songoku.isDie);
		EngineLoop.Run(0.5f);
		// A further loss after death brings no second death, and the popup opens once.
		c.UpdateLife(-1, null);
		EngineLoop.Run(0.6f);
		Assert.True(popup.gameObject.activeInHierarchy);
		c.UpdateCoin(1);
		EngineLoop.Run(0.5f);
		// Coins gained after the popup opens do not change its count of 0.
		Assert.Equal("0", popup.txtCoin.text);
	}

	[Fact]
	public void PickupsLyingAndDroppedAreCollected()
	{
		Load(GameScene.Name);
		// Losing one life first lets the life pickup be collected.
		C.UpdateLife(-1, null);
		var boss = Find<BossTenshinhan>();
		boss.rewardCoin = boss.rewardBeam = boss.rewardLife = 1;
		boss.transform.position = new Vector3(5, 0);
		boss.AddReward();
		boss.transform.position = new Vector3(8, 0);
		// The boss drops one of each at x 5 and is moved away; 0.7 s later the life pickup is
		// still lying there.
		EngineLoop.Run(0.7f);
		Assert.NotNull(Find<Life>());
		Do("right", "wait 0.85", "release");
		// Walking right collects the drops along with pickups already on the path, giving 2 beams
		// and 2 coins.
		Has(" lives 3/3 beam 2 coin 2 ");
		Assert.Equal(2, GameSharedPref.GetCoin());
		Assert.Equal(-1, Find<LevelManager>().LimitBeam);
		Assert.Null(Find<Coin>());
		Assert.Null(Find<Beam>());
		Assert.Null(Find<Life>());
	}

	[Fact]
	public void CheckPointPutsThePlayerBack()
	{
		Load(GameScene.Name);
		C.SetCurrentCheckPoint(new Vector3(1, 2));
		Do("right", "wait 0.2", "release");
		C.GoToCheckPoint();
		Assert.True(C.songoku.transform.position == new Vector3(1, 2));
	}

	[Fact]
	public void BossBulletsTakeTheLastLife()
	{
		Load(GameScene.Name);
		var c = C;
		var main = Main;
		// Walking into the boss and standing still lets its bullets take all three lives.
		Do("right", "wait 1.1", "release", "wait 1.9");
		Has(" lives 0/3 ");
		Has(" player gone ");
		Assert.True(main.popupDefeat.gameObject.activeInHierarchy);
		Assert.True(main.block.activeSelf);
		Assert.False(c.etcLeft.gameObject.activeSelf);
		Assert.Equal("1", main.popupDefeat.txtCoin.text);
		// The loss is reported to analytics as a LevelFail event.
		Assert.StartsWith(EventCategory.LevelFail + ": ", Rooster.Singleton<GoogleAnalyticManager>.Instance.lastEvent);
		Do("wait 1.1");
		// The block overlay lifts 1.1 s later.
		Assert.False(main.block.activeSelf);
	}

	[Fact]
	public void DefeatPopupLoadsScenes()
	{
		Lose();
		Do("home");
		Assert.Equal(EncryptManager.decode("LgoDWz4WFgYX"), Application.loadedLevelName);
		Lose();
		Do("map");
		Assert.Equal(EncryptManager.decode("Lg4dfQ4QHQ0="), Application.loadedLevelName);
		Lose();
		Do("replay");
		Assert.Equal(GameScene.Name, Application.loadedLevelName);
		// Replay reloads the game scene with the popup closed and the player active.
		Assert.False(Main.popupDefeat.gameObject.activeInHierarchy);
		Assert.True(C.songoku.gameObject.activeSelf);
	}

	[Fact]
	public void ReviveOnceThenRefuse()
	{
		Lose();
		var c = C;
		var old = c.songoku;
		Do("revive");
		var player = c.songoku;
		// Revive makes a new player at the begin point and points the camera at it.
		Assert.NotSame(old, player);
		Assert.True(player.gameObject.activeSelf);
		Assert.True(player.transform.position == Find<BeginPoint>().transform.position);
		Assert.Same(player.transform, Find<SmoothFollow>().target);
		Has(" lives 1/3 ");
		Assert.True(c.etcLeft.gameObject.activeSelf);
		Assert.False(Main.popupDefeat.gameObject.activeInHierarchy);
		player.Death();
		EngineLoop.Run(1.1f);
		Do("revive");
		// A second revive is refused: the player is not replaced and a confirm dialog opens
		// instead.
		Assert.Same(player, c.songoku);
		Assert.Null(Find<Songoku>());
		var confirm = Find<PopupConfirm>();
		Assert.True(confirm.fade.activeSelf);
		Assert.Equal(EncryptManager.decode(@"MAAfXBRUUzEdGk8OTwxPFkAbFlIeARUGG0tNGh0LF08fCFxCGwxcGQ=="), confirm.txtMessage.text);
	}

	[Fact]
	public void WinEndsTheLevel()
	{
		Load(GameScene.Name);
		var main = Main;
		C.Win();
		Assert.True(main.popupVictory.activeSelf);
		Assert.True(main.block.activeSelf);
		Assert.False(C.etcRight.gameObject.activeSelf);
	}
}
