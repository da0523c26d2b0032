/*
 * Boss projectile with two ways of travelling. Move stores speed and an optional direction, sets
 * the sprite facing and starts a coroutine whose name is decoded at run time. MovePath tweens the
 * bullet with DOTween along a straight two-point path to just above the player, then returns it to
 * the pool. On touching an untagged trigger it spawns a random explosion from
 * Constants.ExplosionArrs and despawns.
 */
using UnityEngine;
using System.Collections;
using System;
using DG.Tweening;

public class BulletBoss : BulletBase {

	string direction;

	Vector3[] follows = new Vector3[2];

	public void Move (bool FlipFace, float speed) {
		Move(FlipFace, speed, string.Empty);
	}

	public void Move (bool FlipFace, float speed, string direction) {
		this.speed = speed;
		this.direction = direction;

		StartCoroutine(EncryptManager.decode("IRoBQggBMQcBHCICWAc="), FlipFace);
		if (FlipFace) {
			FlipX(-1f);
		} else {
			FlipX(1f);
		}
	}

	/// <summary>
	/// On each physics step, an empty direction moves it right when FlipFace is true and left
	/// otherwise. One decoded direction value moves it down instead, and any other value leaves it
	/// still.
	/// </summary>
	IEnumerator BulletBossMove (bool FlipFace) {
		while (true) {
			yield return new WaitForFixedUpdate();
			if (direction == string.Empty) {
				if (FlipFace) {
					bulletTrans.Translate(Vector3.right * speed * Time.deltaTime);
				} else {
					bulletTrans.Translate(Vector3.left * speed * Time.deltaTime);
				}
			} else if (direction == EncryptManager.decode("BwAaQA==")) {
				bulletTrans.Translate(Vector3.down * speed * Time.deltaTime);
			}
		}
	}

	public void MovePath (float speed) {
		// The tween duration is this.speed * fixedDeltaTime. For example, speed 2 with a 0.02 s
		// step gives 2*5*0.02 = 0.2 seconds, so a larger speed makes a slower trip.
		this.speed = speed *5;
		follows[0] = bulletTrans.position;
		follows[1] = ControllerManager.GetSongoku().transform.position;
		// Aims 0.4 units above the player's transform position, which is sampled once at launch.
		follows[1].y += 0.4f;

		bulletTrans.DOPath(follows, this.speed * Time.fixedDeltaTime, PathType.Linear, PathMode.TopDown2D, 10)
			.OnComplete(() => {
				// Kills any tween still targeting this transform before the bullet goes back to
				// the pool.
				DOTween.Kill(bulletTrans);
				DestroyBullet();
			}).SetLookAt(-1);
	}

	/// <summary>
	/// Replaces the base handler: only untagged triggers end this bullet, so player bullets and
	/// death areas no longer remove it.
	/// </summary>
	public override void OnTriggerEnter2D (Collider2D col) {
		if (col.CompareTag(Tags.UNTAGGED)) {
			Rooster.PoolUtils.Spawn(Constants.ExplosionArrs[UnityEngine.Random.Range(0, Constants.ExplosionArrs.Length)], bulletTrans.position, Quaternion.identity);
			DestroyBullet();
		}
	}
}
