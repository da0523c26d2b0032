/*
 * Runs the player's actions and the hits it takes. Start reads the attack from the saved power,
 * registers with ControllerManager and hooks the child Targetable, so each detecting tracker's
 * EnemyAttackAI hears of the player. Fire and StopFire pair up as a charge and a release that
 * spawns one pooled BulletKame and uses up a beam. Death hides the player and ends the game after
 * a delay.
 */
using UnityEngine;
using DG.Tweening;
using PathologicalGames;
using Rooster;

/// <summary>
/// The player: attack from the saved power, the kame, the punch, taking hits and dying.
/// </summary>
public class Songoku : MonoBehaviour {
	[HideInInspector]
	public bool isSaiyan;
	[HideInInspector]
	public bool isDie;
	[HideInInspector]
	public float attack;
	public Transform gunTip;
	public GameObject boxFighting;
	public float bulletSpeed;

	private PlatformerMotor2D motor;
	private bool isCharging;

	void Start()
	{
		// On a new save this is 40, GetPower's default.
		attack = GameSharedPref.GetPower();
		motor = GetComponent<PlatformerMotor2D>();
		ControllerManager.Instance.SetController(this);

		// An enemy's tracker that detects or loses the player tells that enemy's EnemyAttackAI.
		Targetable target = GetComponentInChildren<Targetable>();
		target.AddOnDetectedDelegate(OnDetected);
		target.AddOnNotDetectedDelegate(OnNotDetected);
	}

	void OnDetected(TargetTracker source)
	{
		EnemyAttackAI enemy = source.GetComponent<EnemyAttackAI>();
		if(enemy != null)
			enemy.OnDetectedPlayer(this);
	}

	void OnNotDetected(TargetTracker source)
	{
		EnemyAttackAI enemy = source.GetComponent<EnemyAttackAI>();
		if(enemy != null)
			enemy.OnNotDetectedPlayer(this);
	}

	public void Fire()
	{
		isCharging = true;
	}

	// Releases the charge: one kame the way the player faces.
	public void StopFire()
	{
		// A StopFire with no Fire before it spawns nothing and leaves the beam count alone, so
		// repeated releases fire only once.
		if(!isCharging)
			return;

		isCharging = false;
		BulletKame kame = PoolUtils.Spawn<BulletKame>("BulletKame", gunTip.position, Quaternion.identity);
		kame.Move(motor.facingLeft ? -1 : 1, bulletSpeed);
		ControllerManager.Instance.UpdateBeam(-1, null);
	}

	public void Fighting()
	{
		// The fighting box stays active for 0.3 seconds before a DOTween callback hides it.
		boxFighting.SetActive(true);
		DOTween.Sequence().AppendInterval(0.3f).AppendCallback(()=>{
			boxFighting.SetActive(false);
		});
	}

	public void Death()
	{
		// The flag makes later calls return at once, so GameOver is scheduled once even if Death
		// is called again during the delay.
		if(isDie)
			return;

		isDie = true;
		DOTween.Sequence().AppendInterval(1f).AppendCallback(()=>{
			gameObject.SetActive(false);
			ControllerManager.Instance.GameOver();
		});
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		// Only boss or enemy bullets cost a life, and each one that hits is despawned back to its
		// pool.
		if(col.GetComponent<BulletBoss>() != null || col.GetComponent<BulletEnemy>() != null)
		{
			ControllerManager.Instance.UpdateLife(-1, null);
			PoolUtils.Despawn(col.transform);
		}
	}
}
