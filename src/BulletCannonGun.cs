/*
 * Cannon projectile that stores its speed. For the Ns_Di_Bo_Down attack it also becomes a
 * kinematic, gravity-free trigger and starts a coroutine by decoded name. Every shot is scheduled
 * to despawn after 2 seconds, and the two coroutines move it left or right by speed on each
 * physics step.
 */
using UnityEngine;
using System.Collections;

public class BulletCannonGun : BulletBase
{
	public void Move(GameObject tree, float speed, CannonAttackType attackType)
	{
		this.speed = speed;

		if (attackType == CannonAttackType.Ns_Di_Bo_Down)
		{
			rigid2D.isKinematic = true;
			rigid2D.gravityScale = 0;
			collider2D.isTrigger = true;
			StartCoroutine(EncryptManager.decode("IRoBQggBPgcECg=="));
		}

		Rooster.PoolUtils.Despawn(bulletTrans, 2f);
	}

	IEnumerator BulletMove()
	{
		while (true)
		{
			yield return new WaitForFixedUpdate();
			bulletTrans.Translate(Vector3.left * speed * Time.fixedDeltaTime);
		}
	}

	IEnumerator BulletMove1()
	{
		while (true)
		{
			yield return new WaitForFixedUpdate();
			bulletTrans.Translate(Vector3.right * speed * Time.fixedDeltaTime);
		}
	}
}
