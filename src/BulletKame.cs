/*
 * Projectile tied into a targeting system. Start hooks the detected and not-detected callbacks of
 * a child Targetable, and each callback passes the bullet's game object to a BossAI on the
 * tracking source, if that source has one. Move stores speed and a facing sign, starts a coroutine
 * by decoded name and schedules a despawn after 1.5 seconds. The movement coroutine moves it left
 * for a negative direction and right otherwise.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class BulletKame : BulletBase {
	
	float direction;
	Targetable target;
	
	/// <summary>
	/// Start runs once per component lifetime, so the delegates are added only once even when the
	/// pooled bullet is enabled again.
	/// </summary>
	void Start () {
		target = GetComponentInChildren<Targetable>();
		target.AddOnDetectedDelegate(OnDetected);
		target.AddOnNotDetectedDelegate(OnNotDetected);
	}

	void OnNotDetected (TargetTracker source) {
		// Checking GetComponent for null first ensures BossAI is only called on sources that have
		// one.
		if ( source.GetComponent(typeof(BossAI)) ) {
			source.GetComponent<BossAI>().OnNotDetectedPlayer(gameObject);
		}
	}
	
	void OnDetected(TargetTracker source) {
		if ( source.GetComponent(typeof(BossAI)) ) {
			source.GetComponent<BossAI>().OnDetectedPlayer(gameObject);
		}
	}
	
	public void Move (float flipFace, float bulletSpeed) {
		speed = bulletSpeed;
		direction = flipFace;
		
		if (flipFace < 0f) {
			FlipX(-1f);
		} else {
			FlipX(1f);
		}

		StartCoroutine(EncryptManager.decode("IRoBQggBPgcECg=="));
		Rooster.PoolUtils.Despawn(bulletTrans, 1.5f);
	}
	
	IEnumerator BulletMove () {
		while (true) {
			yield return new WaitForFixedUpdate();
			if (direction < 0) {
				bulletTrans.Translate(Vector3.left * speed *Time.fixedDeltaTime);
			} else {
				bulletTrans.Translate(Vector3.right * speed *Time.fixedDeltaTime);
			}
		}
	}


	/// <summary>
	/// Logs the collider's layer, name and position, then despawns when the tag equals the first
	/// decoded value, or when the layer matches the decoded layer name and the tag differs from the
	/// second value. Because &amp;&amp; binds tighter than ||, the first tag test alone is enough.
	/// </summary>
	public override void OnTriggerEnter2D (Collider2D col) {
		
		print(col.gameObject.layer + EncryptManager.decode("Q09NDk0=") + col.name + EncryptManager.decode("Q09NDk1VU0g=") + EncryptManager.decode("Q08dQR5IUw==") + col.gameObject.transform.position);
		if ( col.tag == EncryptManager.decode("IAcYQAY=")
				|| col.gameObject.layer == LayerMask.NameToLayer(EncryptManager.decode("MBsMWgQWUy0cGQYfQQwCHEAD")) 
				&& col.gameObject.tag != EncryptManager.decode("ChsIQy8aCw==")) {
			DestroyBullet ();
		}
	}
}
