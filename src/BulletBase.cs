/*
 * Base for pooled projectiles. Awake caches the transform, the starting scale, the 2D collider and
 * the rigidbody. Each *Type method switches the physics between a kinematic, gravity-free trigger
 * (straight, follow) and a solid body under gravity (cannon, stone), and records the shoot type.
 * Subclasses call one of these setups and then move the bullet. A collision with an untagged or
 * death-area object returns it to the pool unless the recorded type is Stone; a trigger does the
 * same and also reacts to player bullets.
 */
using UnityEngine;

public class BulletBase : MonoBehaviour {

	[HideInInspector]
	public Transform bulletTrans;

	[HideInInspector]
	public float speed;

	protected Collider2D collider2D;
	protected Rigidbody2D rigid2D;

	/// <summary>
	/// Captured once in Awake, so FlipX replaces only x and keeps the prefab's y and z.
	/// </summary>
	private Vector3 currentScale;
	private EnemyShootType shootType;

	private void Awake () {
		bulletTrans = transform;
		currentScale = bulletTrans.localScale;
		collider2D = GetComponent<Collider2D>();
		rigid2D = GetComponent<Rigidbody2D>();
	}

	public void StraightType () {
		collider2D.isTrigger = true;
		rigid2D.gravityScale = 0;
		rigid2D.isKinematic = true;
		shootType = EnemyShootType.ShootStraight;
	}

	public void CannonType () {
		collider2D.isTrigger = false;
		rigid2D.gravityScale = 1f;
		rigid2D.isKinematic = false;
		shootType = EnemyShootType.ShootCannon;
	}

	/// <summary>
	/// Unlike the other setups, the recorded type comes from the caller, and passing Stone makes
	/// both collision handlers skip the despawn.
	/// </summary>
	public void StoneType (EnemyShootType shootType) {
		collider2D.isTrigger = false;
		rigid2D.gravityScale = 1f;
		rigid2D.isKinematic = false;
		this.shootType = shootType;
	}

	public void FollowType () {
		collider2D.isTrigger = true;
		rigid2D.gravityScale = 0;
		rigid2D.isKinematic = true;
		shootType = EnemyShootType.ShootFollow;
	}

	/// <summary>
	/// Empty virtual hooks that subclasses can override for pooled enable and disable.
	/// </summary>
	public virtual void OnEnable () {

	}

	public virtual void OnDisable () {
		
	}

	/// <summary>
	/// Mirrors relative to the current scale, so two calls restore the original facing.
	/// </summary>
	public void FlipFace () {
		Vector3 tmpScale = bulletTrans.localScale;
		tmpScale.x *= -1;
		bulletTrans.localScale = tmpScale;
	}

	/// <summary>
	/// Sets x to exactly the value given rather than multiplying it. For example, FlipX(-1) on a
	/// prefab scale of (2,2,1) gives (-1,2,1), not (-2,2,1).
	/// </summary>
	public void FlipX (float value) {
		currentScale.x = value;
		bulletTrans.localScale = currentScale;
	}

	public void DestroyBullet () {
		Rooster.PoolUtils.Despawn(bulletTrans);
	}

	public void DestroyBullet (float time) {
		Rooster.PoolUtils.Despawn(bulletTrans, time);
	}

	/// <summary>
	/// Stone shots are excluded here and in the trigger handler, so they survive these contacts.
	/// </summary>
	public virtual void OnCollisionEnter2D (Collision2D col) {
		if (col.collider.CompareTag(Tags.UNTAGGED) || col.collider.CompareTag(Tags.AREA_DEATH)) {
			if (shootType != EnemyShootType.Stone) {
				DestroyBullet();	
			}
		}
	}

	public virtual void OnTriggerEnter2D (Collider2D col) {
		if (col.CompareTag(Tags.UNTAGGED) || col.CompareTag(Tags.BULLET_PLAYER) || col.CompareTag(Tags.AREA_DEATH)) {
			if (shootType != EnemyShootType.Stone) {
				DestroyBullet();	
			}
		}
	}

	/// <summary>
	/// BossAI reacts to detection through the targeting delegates set up in BulletKame, not through
	/// this hook.
	/// </summary>
	public virtual void OnTriggerExit2D (Collider2D col) {
		
	}
}
