/*
 * Builds the scenes' objects in code. Root makes an inactive top-level object, and Child, Add and
 * Children hang children beneath it that stay hidden until their root is activated. Box adds a 2D
 * box collider and returns a component of the requested type. Player, Kame, BossBullet, Effect and
 * Pickup are the builders that GameScene registers with PoolUtils.
 */
using System.Collections.Generic;
using PathologicalGames;
using Rooster;
using UnityEngine;

/// <summary>
/// Builds objects as Unity instantiates a prefab: inactive, fields filled, activated by the caller
/// (or by the pool on spawn).
/// </summary>
public static class Prefabs
{
	public static GameObject Root(string name, float x = 0, float y = 0)
	{
		var go = new GameObject(name);
		// The object is deactivated before any component is added, so no component starts until
		// the caller or the pool activates it.
		go.SetActive(false);
		go.transform.position = new Vector3(x, y);
		return go;
	}

	public static GameObject Child(GameObject parent, string name, float x = 0, float y = 0)
	{
		var go = new GameObject(name);
		// The position is set after parenting, so x and y are relative to the parent.
		go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y);
		return go;
	}

	public static T Add<T>(GameObject parent, string name, float x = 0, float y = 0) where T : Component
	{
		return Child(parent, name, x, y).AddComponent<T>();
	}

	public static T Box<T>(GameObject go, float width, float height, bool isTrigger) where T : Component
	{
		var box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = isTrigger;
		// When T is BoxCollider2D, as for the ground, GetComponent finds the collider just added,
		// so no second one is created.
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	public static void Bullet(GameObject go)
	{
		go.AddComponent<Rigidbody2D>().isKinematic = true;
	}

	public static GameObject Player()
	{
		var go = Root("Songoku");
		// Pickup.OnTriggerEnter2D collects only for colliders with this tag.
		go.tag = Tags.PLAYER;
		go.AddComponent<PlatformerMotor2D>().groundSpeed = 8;
		go.AddComponent<SongokuController2D>();
		var songoku = Box<Songoku>(go, 1, 1, false);
		songoku.bulletSpeed = 10;
		songoku.gunTip = Child(go, "GunTip", 0.6f).transform;
		songoku.boxFighting = Child(go, "BoxFighting", 0.8f);
		songoku.boxFighting.tag = Tags.BOX_FIGHTING;
		Box<BoxCollider2D>(songoku.boxFighting, 1, 1, true);
		songoku.boxFighting.SetActive(false);
		Add<Targetable>(go, "Target");
		return go;
	}

	public static GameObject Kame()
	{
		var go = Root("BulletKame");
		go.tag = Tags.BULLET_PLAYER;
		Bullet(go);
		Box<BulletKame>(go, 0.5f, 0.5f, true);
		Add<Targetable>(go, "Target");
		return go;
	}

	public static GameObject BossBullet()
	{
		var go = Root("BulletBoss");
		// A tag of their own, so that stacked bullets don't take each other for the ground.
		go.tag = "BulletBoss";
		Bullet(go);
		Box<BulletBoss>(go, 0.3f, 0.3f, true);
		return go;
	}

	public static GameObject Effect()
	{
		var go = Root("Explosion");
		go.AddComponent<tk2dSpriteAnimator>();
		go.AddComponent<Explosion>();
		return go;
	}

	public static GameObject Pickup<T>(string name) where T : Component
	{
		var go = Root(name);
		Box<T>(go, 0.5f, 0.5f, true);
		return go;
	}

	public static List<GameObject> Children(GameObject parent, string name, int count, float step)
	{
		var list = new List<GameObject>();
		for (int i = 0; i < count; i++)
			list.Add(Child(parent, name + i, i * step));
		return list;
	}

	public static void Sound(string[] musics, params string[] sounds)
	{
		var manager = Root("SoundManager").AddComponent<SoundManager>();
		manager.musics = Clips(musics);
		manager.sounds = Clips(sounds);
		manager.SoundOn();
		manager.MusicOn();
		// Unlike Root's other callers, Sound activates the manager itself, after both lists and
		// switches are set.
		manager.gameObject.SetActive(true);
	}

	static List<AudioClip> Clips(string[] names)
	{
		var clips = new List<AudioClip>();
		foreach (var name in names)
			clips.Add(new AudioClip { name = name });
		return clips;
	}

	public static PopupConfirm Confirm()
	{
		var go = Root("PopupConfirm");
		var popup = go.AddComponent<PopupConfirm>();
		popup.panelPopup = Child(go, "Panel");
		popup.txtTitle = Add<UILabel>(popup.panelPopup, "Title");
		popup.txtMessage = Add<UILabel>(popup.panelPopup, "Message");
		popup.tweenPosition = popup.panelPopup.AddComponent<TweenPosition>();
		popup.tweenPosition.duration = 0.3f;
		popup.fade = Child(go, "Fade");
		popup.tweenAlpha = popup.fade.AddComponent<TweenAlpha>();
		popup.tweenAlpha.duration = 0.3f;
		// The popup is active as soon as it is built, but ConfirmOpen also requires its fade and
		// forward tween.
		go.SetActive(true);
		return popup;
	}
}
