/*
 * Tree-gun projectile whose Move chooses physics by AttackType. Ns_Di_Bo_Down makes it a
 * kinematic, gravity-free trigger. Physic, PhysicBulletMultiDirection and PhysicType2 make it a
 * solid body under gravity. PhysicBulletRotation changes no physics. Each listed type starts a
 * coroutine by decoded name (PhysicType2 uses a different one), and any other type starts none.
 * Every shot despawns after 2 seconds, and the coroutines push it down or up by speed on each
 * physics step.
 */
using UnityEngine;
using System.Collections;

public class BulletTreeGun : BulletBase
{
	public void Move(GameObject tree, float speed, AttackType attackType)
	{
		this.speed = speed;

		if (attackType == AttackType.Ns_Di_Bo_Down)
		{
			rigid2D.isKinematic = true;
			rigid2D.gravityScale = 0;
			collider2D.isTrigger = true;
			StartCoroutine(EncryptManager.decode("IRoBQggBPgcECg=="));
		}
		else if (attackType == AttackType.Physic)
		{
			rigid2D.isKinematic = false;
			rigid2D.gravityScale = 1;
			collider2D.isTrigger = false;
			StartCoroutine(EncryptManager.decode("IRoBQggBPgcECg=="));
		}
		else if (attackType == AttackType.PhysicBulletMultiDirection)
		{
			rigid2D.isKinematic = false;
			rigid2D.gravityScale = 1;
			collider2D.isTrigger = false;
			StartCoroutine(EncryptManager.decode("IRoBQggBPgcECg=="));
		}
		else if (attackType == AttackType.PhysicBulletRotation)
		{
			// Leaves the body and collider in whatever mode they already have.
			StartCoroutine(EncryptManager.decode("IRoBQggBPgcECg=="));
		}
		else if (attackType == AttackType.PhysicType2)
		{
			rigid2D.isKinematic = false;
			rigid2D.gravityScale = 1;
			collider2D.isTrigger = false;
			StartCoroutine(EncryptManager.decode("IRoBQggBPgcECl4="));
		}

		Rooster.PoolUtils.Despawn(bulletTrans, 2f);
	}

	IEnumerator BulletMove()
	{
		while (true)
		{
			yield return new WaitForFixedUpdate();
			bulletTrans.Translate(Vector3.down * speed * Time.fixedDeltaTime);
		}
	}

	IEnumerator BulletMove1()
	{
		while (true)
		{
			yield return new WaitForFixedUpdate();
			bulletTrans.Translate(Vector3.up * speed * Time.fixedDeltaTime);
		}
	}
}
