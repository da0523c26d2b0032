/*
 * Xunit tests that load the game scene and drive it through typed commands and single engine
 * steps, checking the Tenshinhan boss attack cycle, boss damage and death, a Boss4 built by hand,
 * the finish-boss popup and other dialogs, explosions and traps. Shots advances time in frames and
 * records each boss bullet that appears, as its position and horizontal scale, so expected volleys
 * can be built with Times and compared in order. Every test starts with Load, and every later
 * Shots or Do call moves the same scene clock, so each assertion depends on the time spent by the
 * calls before it.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Rooster;
using UnityEngine;
using Xunit;

public class BossAndPopupTests : SceneTest
{
	// Boss bullets spawned frame by frame, as "position scaleX": bullets stacked here despawn each other a frame later.
	static List<string> Shots(float seconds)
	{
		var shots = new List<string>();
		var before = Object.FindObjectsOfType<BulletBoss>();
		// The frame count is seconds divided by 0.02, rounded: Shots(2.3f) runs 115 steps and
		// Shots(2f) runs 100.
		for (int i = (int)System.Math.Round(seconds / 0.02f); i > 0; i--)
		{
			EngineLoop.Step();
			var now = Object.FindObjectsOfType<BulletBoss>();
			// Only bullets missing from the previous frame are recorded, so a bullet alive over
			// many frames counts once, while one that disappears and shows again counts twice.
			shots.AddRange(now.Except(before).Select(b => b.transform.position + " " + b.transform.localScale.x));
			before = now;
		}
		return shots;
	}

	static IEnumerable<string> Times(int count, string shot)
	{
		return Enumerable.Repeat(shot, count);
	}

	[Fact]
	public void BossTenshinhanAttackCycle()
	{
		Load(GameScene.Name);
		var boss = Find<BossTenshinhan>();
		// The first attack gives four bullets in 2.3 s, then 2 s of quiet while the boss moves to
		// (11, 4).
		Assert.Equal(Times(4, "(8.51, 0.00, 0.00) 1"), Shots(2.3f));
		Assert.Empty(Shots(2f));
		Assert.Equal("(11.00, 4.00, 0.00)", boss.transform.position.ToString());
		Assert.True(boss.FireBoss.activeSelf);
		// From its new spot the boss shoots 32 bullets in 2 s, then 32 more from one of two random
		// points, then a left-facing and a right-facing bullet from x 14.
		Assert.Equal(Times(32, "(11.51, 4.00, 0.00) 1"), Shots(2f));
		var random = Shots(2f);
		Assert.Equal(32, random.Count);
		Assert.All(random, s => Assert.Contains(s, new[] { "(9.00, 3.00, 0.00) 1", "(13.00, 3.00, 0.00) 1" }));
		Assert.Equal(new[] { "(14.00, 0.00, 0.00) -1", "(14.00, 0.00, 0.00) 1" }, Shots(2f));
		Assert.False(boss.FireBoss.activeSelf);
		// With FireBoss off again, the four-bullet attack repeats, now from x 14.51.
		Assert.Equal(Times(4, "(14.51, 0.00, 0.00) 1"), Shots(4f));
	}

	[Fact]
	public void BossTenshinhanHurtWithInvulnerabilityAndDeath()
	{
		Load(GameScene.Name);
		var boss = Find<BossTenshinhan>();
		var bar = Find<BossHP>().bar;
		var main = Find<UIMainManager>();
		// Walking right 0.85 s then firing a beam brings the boss to 120 HP and its bar to 0.75
		// width.
		Do("right", "wait 0.85", "release", "fire");
		Assert.Equal(120, boss.HP);
		Assert.Equal(0.75f, bar.ClipRect.width);
		Assert.Null(Find<BulletKame>());
		// A fight 0.4 s after the beam does no damage; the later fights at 0.8 s and 1.3 s take 40
		// HP each, and the one at 1.85 s ends at 0.
		Do("wait 0.4", "fight");
		Assert.Equal(120, boss.HP);
		Do("wait 0.4", "fight", "wait 0.5", "fight");
		Assert.Equal(40, boss.HP);
		// The scene's stacked shots despawn each other at once: one still flying.
		var shot = PoolUtils.Spawn<BulletBoss>(EncryptManager.decode("OC0YQgEQBzUwABweGw=="), new Vector3(20, 3), Quaternion.identity);
		Do("wait 0.55", "fight");
		Assert.Equal(0, bar.ClipRect.width);
		Assert.False(shot.gameObject.activeSelf);
		// Killed before its flight up: the flight and its ring volleys are dropped.
		Assert.False(boss.FireBoss.activeSelf);
		// Once the boss dies the block overlay is on and the left controls are hidden until the
		// popup.
		Assert.True(main.block.activeSelf);
		Assert.False(Find<ControllerManager>().etcLeft.gameObject.activeSelf);
		// The finish popup is still hidden 1.8 s after the kill and shown by 2.1 s.
		Do("wait 1.8");
		Assert.False(main.popupFinishBoss.gameObject.activeSelf);
		Do("wait 0.3");
		Assert.True(main.popupFinishBoss.gameObject.activeSelf);
		Assert.Equal(3, main.popupFinishBoss.stars.Count(s => s.activeSelf));
		Assert.Null(Find<BossTenshinhan>());
	}

	[Fact]
	public void Boss4ShootsIsHurtAndDies()
	{
		Load(GameScene.Name);
		// Tenshinhan's attacks stopped; Boss4's routes are hidden, so Shoot1 and Shoot are called by name.
		DOTween.KillAll();
		var go = Prefabs.Root("Boss4", 1.5f, 0);
		go.AddComponent<PlatformerMotor2D>();
		go.AddComponent<SkeletonAnimation>();
		// Boss4 sits at x 1.5, so its gun tip at local -0.8 is at world x 0.7 and the grass points
		// at local 2.5 and 4.5 are at world 4 and 6.
		var boss = Prefabs.Box<Boss4>(go, 1, 2, false);
		boss.HP = 80;
		boss.bulletSpeed = 2;
		boss.numberStar = 2;
		boss.gunTip = Prefabs.Child(go, "GunTip", -0.8f).transform;
		boss.pointGrass = new List<Transform> { Prefabs.Child(go, "G0", 2.5f).transform, Prefabs.Child(go, "G1", 4.5f).transform };
		go.SetActive(true);
		// One step lets the newly activated components start before the private methods are
		// invoked.
		EngineLoop.Step();
		var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
		typeof(Boss4).GetMethod("Shoot1", flags).Invoke(boss, null);
		var grass = Object.FindObjectsOfType<BulletBoss>();
		// Shoot1 puts one grass bullet on each point, the first facing left with scale -1.
		Assert.Equal(new[] { "(4.00, 0.00, 0.00) -1", "(6.00, 0.00, 0.00) 1" }, grass.Select(b => b.transform.position + " " + b.transform.localScale.x));
		typeof(Boss4).GetMethod("Shoot", flags).Invoke(boss, null);
		// Shoot fires two bullets from x 0.7 within 1.3 s, and Landed counts explosions at (0,
		// 0.2), where both come down.
		Assert.Equal(Times(2, "(0.70, 0.00, 0.00) 1"), Shots(1.3f));
		int Landed() => Object.FindObjectsOfType<Explosion>().Count(e => e.transform.position.ToString() == "(0.00, 0.20, 0.00)");
		Assert.Equal(2, Landed());
		Do("fight", "wait 0.4", "fight");
		Assert.Equal(40, boss.HP);
		// The bar width follows the HP: 40 of the 80 set above gives 0.5.
		Assert.Equal(0.5f, Find<BossHP>().bar.ClipRect.width);
		// Killed while one shot, fired from afar, flies and one is queued: neither lands.
		var lives = Find<ControllerManager>().totalLife;
		// Moving the gun tip to local 3 puts it at world x 4.5, so the next shot flies longer and
		// is still in the air when the boss dies.
		boss.gunTip.localPosition = new Vector3(3, 0);
		typeof(Boss4).GetMethod("Shoot", flags).Invoke(boss, null);
		Do("wait 0.55", "fight");
		Assert.Equal(0, boss.HP);
		Assert.Null(Find<BulletBoss>());
		Assert.True(Find<UIMainManager>().block.activeSelf);
		Assert.Empty(Shots(2.1f));
		Assert.Equal(2, Landed());
		Assert.Equal(lives, Find<ControllerManager>().totalLife);
		// The popup lights as many stars as numberStar, here 2.
		Assert.Equal(2, Find<UIMainManager>().popupFinishBoss.stars.Count(s => s.activeSelf));
		// Unity's overloaded equality reports the destroyed boss as null.
		Assert.True(boss == null);
	}

	[Fact]
	public void FinishBossPopupShowsStarsAndReceivesOnlyOnceShown()
	{
		Load(GameScene.Name);
		var main = Find<UIMainManager>();
		var popup = main.popupFinishBoss;
		main.ShowPopupFinishBoss(3);
		EngineLoop.Step();
		// One step after the popup opens with 3 stars, the first two are fully visible and the
		// third starts at alpha 0 with a TweenAlpha fading it in.
		Assert.Equal(new[] { 1f, 1f, 0f }, popup.stars.Take(3).Select(s => s.GetComponent<UIWidget>().color.a));
		Assert.Equal(new[] { false, false, true }, popup.stars.Take(3).Select(s => s.GetComponent<TweenAlpha>() != null));
		Assert.Equal(3, popup.stars.Count(s => s.activeSelf));
		// The star count is saved in PlayerPrefs under "Stars1-1".
		Assert.Equal(3, PlayerPrefs.GetInt("Stars1-1"));
		// Receive at 2.9 s is ignored: the button has not arrived yet.
		Do("wait 2.9", "receive");
		Assert.False(main.popupVictory.activeSelf);
		Do("wait 0.7");
		// By 3.6 s the button has slid to y -293, checked to 3 decimals, and receive now closes
		// the popup and opens the victory popup.
		Assert.Equal(-293f, popup.buttonTouch.localPosition.y, 3);
		Do("receive");
		Assert.False(popup.gameObject.activeSelf);
		Assert.True(main.popupVictory.activeSelf);
	}

	[Fact]
	public void FinishBossPopupAtFiveStarsWaitsForMainFull()
	{
		Load(GameScene.Name);
		var main = Find<UIMainManager>();
		var popup = main.popupFinishBoss;
		main.ShowPopupFinishBoss(5);
		popup.ShowLight();
		Assert.True(popup.lightS.activeSelf);
		// With five stars the button stays at y -600 and receive does nothing until ShowMainFull
		// is called; 2.6 s after that the light is off and the button is at -293.
		Do("wait 3.6", "receive");
		Assert.Equal(-600f, popup.buttonTouch.localPosition.y);
		Assert.False(main.popupVictory.activeSelf);
		popup.ShowMainFull();
		Assert.True(popup.mainFull.activeSelf);
		Do("wait 2.6");
		Assert.False(popup.lightS.activeSelf);
		Assert.Equal(-293f, popup.buttonTouch.localPosition.y, 3);
		Do("receive");
		Assert.True(main.popupVictory.activeSelf);
	}

	[Fact]
	public void ConfirmPopupButtonsRunTheirCallbackAndHide()
	{
		Load(GameScene.Name);
		var confirm = Find<PopupConfirm>();
		var log = "";
		// The same checks run for Yes, No and Exit; log ends as "ynn", so Exit runs the No
		// callback.
		foreach (var click in new System.Action[] { () => Do("yes"), () => Do("no"), confirm.OnClickExit })
		{
			confirm.Show("Title", "Sure?", () => log += "y", () => log += "n");
			Assert.True(confirm.fade.activeSelf && confirm.tweenPosition.playedForward == true);
			Assert.Equal("Title Sure?", confirm.txtTitle.text + " " + confirm.txtMessage.text);
			click();
			Do("wait 0.3");
			Assert.False(confirm.fade.activeSelf || confirm.tweenPosition.playedForward == true);
			// Showing again with a null Yes callback and clicking checks that the buttons cope
			// with no callback, as log gains no letter.
			confirm.Show("Title", "Sure?", null);
			click();
		}
		Assert.Equal("ynn", log);
		// A Yes action may show a follow-up dialog, which stays open.
		confirm.Show("Title", "Sure?", () => confirm.Show("Next", "Really?", null));
		Do("yes", "wait 0.3");
		Assert.True(confirm.fade.activeSelf && confirm.tweenPosition.playedForward == true);
		Assert.Equal("Next Really?", confirm.txtTitle.text + " " + confirm.txtMessage.text);
	}

	[Fact]
	public void HelpPanelShowsOnceAndHides()
	{
		Load(GameScene.Name);
		var help = Find<PanelHelp>();
		// A second Show while the panel is visible is ignored, keeping "Jump"; after Hide a new
		// text is taken.
		help.Show("Jump");
		help.Show("Fire");
		Assert.Equal("Jump", help.txtHelp.text);
		// Shown, the panel sits at y -2.76; hidden, it moves to y -10.
		Assert.Equal("(0.00, -2.76, 10.00)", help.transform.localPosition.ToString());
		help.Hide();
		Assert.Equal("(0.00, -10.00, 10.00)", help.transform.localPosition.ToString());
		help.Show("Fire");
		Assert.Equal("Fire", help.txtHelp.text);
	}

	[Fact]
	public void ExplosionRestartsItsAnimationOnSpawn()
	{
		Load(GameScene.Name);
		Do("right", "wait 0.85", "release", "fight");
		var explosion = Find<Explosion>();
		var anim = explosion.GetComponent<tk2dSpriteAnimator>();
		Assert.True(anim.Playing);
		// The explosion is returned to the pool with its animation stopped, so the next fight must
		// reuse the same object and restart the animation.
		PoolUtils.Despawn(explosion.transform);
		anim.StopAndResetFrame();
		Do("wait 0.4", "fight");
		Assert.True(explosion.gameObject.activeSelf && anim.Playing);
	}

	[Fact]
	public void TrapFallsOrVanishesOnPlayerBullet()
	{
		Load(GameScene.Name);
		Do("right", "wait 0.5", "release");
		var tip = Find<Songoku>().gunTip.position;
		// Both traps are placed at the gun tip so the fired shot touches them at once: farFall 2
		// makes a trap drop 2 units and turn its collider off, and farFall 0 makes it vanish.
		var traps = new[] { 2f, 0f }.Select(fall =>
		{
			var trap = Prefabs.Box<TrapToEnemy>(Prefabs.Root("Trap", tip.x, tip.y), 1, 1, false);
			trap.farFall = fall;
			trap.gameObject.SetActive(true);
			return trap;
		}).ToArray();
		Do("fire", "wait 0.4");
		Assert.Equal(tip.y - 2, traps[0].transform.position.y, 3);
		Assert.False(traps[0].GetComponent<Collider2D>().enabled);
		Assert.True(traps[1] == null);
	}
}
