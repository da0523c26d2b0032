/*
 * Enemy projectile set up in a single Action call, which stores speed, type, facing and the
 * shooter transform and then applies the matching physics setup from BulletBase. Cannon and stone
 * shots get an initial push and are left to the rigidbody. Straight and follow shots start a
 * coroutine by decoded name and then move on each physics step. Every shot is scheduled to despawn
 * after 4 seconds.
 */
using UnityEngine;
using System.Collections;

public class BulletEnemy : BulletBase {

	private EnemyShootType shootType;
	private bool flipFace;
	private Transform enmTrans;

	private Vector3 direction;
	private Vector3[] follows = new Vector3[2];

	public void Action (EnemyShootType shootType, bool FlipFace, float bulletSpeed, Transform enmTrans) {
		this.speed = bulletSpeed;
		this.shootType = shootType;
		flipFace = FlipFace;
		this.enmTrans = enmTrans;
		if (shootType == EnemyShootType.ShootCannon) {
			CannonType();
			ShootCannon();
		} else if (shootType == EnemyShootType.Stone) {
			StoneType(shootType);
			ShootStone();
		} else if (shootType == EnemyShootType.ShootFollow) {
			FollowType();
			// The direction is horizontal only and fixed at launch. For example, an enemy at x=3
			// and the player at x=5 give Vector3.right; equal x values give left.
			if (enmTrans.position.x < ControllerManager.GetSongoku().transform.position.x) {
				direction = Vector3.right;
			} else {
				direction = Vector3.left;
			}
			Rooster.PoolUtils.Despawn(bulletTrans, 4f);
			StartCoroutine(EncryptManager.decode("LgAbSw=="));
		} else if (shootType == EnemyShootType.ShootStraight) {
			StraightType();
			StartCoroutine(EncryptManager.decode("LgAbSw=="));
		}
		Rooster.PoolUtils.Despawn(bulletTrans, 4f);
	}

	/// <summary>
	/// Reapplies the facing on every step, moving right when flipFace is true and left otherwise.
	/// </summary>
	private void ShootStraight () {
		if (flipFace) {
			FlipX(-1f);
			bulletTrans.Translate(Vector3.right * speed * Time.deltaTime);
		} else {
			FlipX(1f);
			bulletTrans.Translate(Vector3.left * speed * Time.deltaTime);
		}
	}

	private void ShootCannon () {
		if (flipFace) {
			FlipX(-1f);
			// The force is queued for the next physics step, while the velocity takes effect at
			// once, so the arc starts from (±speed, 5) plus that push, and the torque sets it
			// spinning.
			rigid2D.AddForce(new Vector2(5f, 40f));
			rigid2D.AddTorque(80f);
			rigid2D.velocity = new Vector2(speed, 5f);
		} else {
			FlipX(1f);	
			rigid2D.AddForce(new Vector2(-5f, 40f));
			rigid2D.AddTorque(80f);
			rigid2D.velocity = new Vector2(-speed, 5f);
		}
	}

	private void ShootStone () {
		if (flipFace) {
			FlipX(-1f);
			rigid2D.AddForce(new Vector2(UnityEngine.Random.Range(3, 10), 40f));
			rigid2D.AddTorque(80f);
			// The horizontal speed is randomised to within 2 of speed (speed 6 gives 4 to 8), with
			// an upward 8 against the cannon's 5.
			rigid2D.velocity = new Vector2(UnityEngine.Random.Range(speed - 2f, speed + 2f), 8f);
		} else {
			FlipX(1f);
			rigid2D.AddForce(new Vector2(UnityEngine.Random.Range(-3, -10), 40f));
			rigid2D.AddTorque(80f);
			rigid2D.velocity = new Vector2(-UnityEngine.Random.Range(speed - 2f, speed + 2f), 8f);
		}
	}

	private void ShootFollow () {
		bulletTrans.Translate(direction * speed * Time.deltaTime);
	}

	/// <summary>
	/// Only the straight and follow types move here; the physics-driven types are ignored by the
	/// switch.
	/// </summary>
	IEnumerator Move () {
		while (true) {
			yield return new WaitForFixedUpdate();
			switch (shootType)
			{
				case EnemyShootType.ShootStraight:
					ShootStraight();
					break;
				case EnemyShootType.ShootFollow:
					ShootFollow();
					break;
			}
		}
	}
}
