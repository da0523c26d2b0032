/*
 * Runs a boss that alternates between two patrol phases, spawns beams on a timer, turns to face
 * the player and takes damage from the player's attacks. Start launches three coroutines by string
 * name, and Move and MoveDown hand control to each other by stopping and starting those names when
 * their move counters reach zero. Hurt lowers HP and calls Death at zero or below. Death clears
 * the boss bullets, ends the level through EndGame, then shows the finish popup after two seconds.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using Rooster;

public class Boss4: EnemyBase
{ 
	[SpineAnimation("","")][Header("Danh sách animation")] 
	public string fireAnimation; 
	[SpineAnimation("","")]
	public string walkAnimation; 
	[SpineAnimation("","")]
	public string jumpAnimation; 
	[SpineAnimation("","")]
	public string idleAnimation; 
	[SpineAnimation("","")]
	public string deathAnimation; 
	[SpineAnimation("","")]
	public string hitAnimation; 
	[SpineAnimation("","")]
	public string defiantAnimation;
	[Header("Cấu hình boss")]
    public List<Transform> points;
    public List<Transform> pointDowns;
    public List<Transform> pointGrass;
    public List<Transform> pointBeam;
    public Transform gunTip;
    public float fireRate;
    public float timeSpawnBeam;
	public int numberStar;
	public int numberShoot = 4;
    /// <summary>
    /// Set once in Start from the inspector HP, so the health bar shows HP as a share of the
    /// starting value.
    /// </summary>
    private float maxHP;
    /// <summary>
    /// Counts the upper-phase moves left; it starts at 6, but every return from the lower phase
    /// resets it to 5.
    /// </summary>
    private int numberTop = 6;
    private int numberDown = 2; 
    private bool isHurt;
    private bool isDie;
	// Use this for initialization
    void Start()
    { 
		maxHP = HP; 
		DeactiveMotorPlatform();
		// Coroutines are started by name so that Move and MoveDown can later stop each other with
		// StopCoroutine using the same strings.
		StartCoroutine(EncryptManager.decode("LgAbSw==")); 
		StartCoroutine(EncryptManager.decode("IAcITQYxGhoXDBsEQQw/FU8OCgA=")); 
		StartCoroutine(EncryptManager.decode("MB8MWQA3Fgkf"));
	} 
	IEnumerator SpawmBeam() 
	{ 
		while(true) 
		{ 
			yield return new WaitForSeconds(timeSpawnBeam); 
			// Beams are capped at three at a time through the shared LevelManager counter; this
			// loop only raises it.
			if (LevelManager.Instance.LimitBeam < 3) 
			{ 
				// The x position is random between the two beam points; y sits half the boss
				// collider height above the first point.
				float point = Random.Range(pointBeam[0].position.x, pointBeam[1].position.x); 
				PoolUtils.Spawn(EncryptManager.decode("OC0ITwAo"), new Vector3(point, pointBeam[0].position.y + collider2D.size.y / 2), Quaternion.identity);
				LevelManager.Instance.LimitBeam++;
			}
		} 
	}
	IEnumerator Move()
	{
		while (true)
		{
			// Random.Range on ints excludes the maximum, so the wait is 3, 4 or 5 seconds, always
			// longer than the 2-second move.
			yield return new WaitForSeconds(Random.Range(3, 6));
			Transform p = points[Random.Range(0, points.Count)];
             enemyTrans.DOMove(p.position, 2).OnComplete(() =>
             {
                 Shoot();
                 numberTop--;
                 // After the last upper move, the loop stops itself by name and starts the lower
                 // phase with two moves.
                 if (numberTop == 0)
                 {
                     StopCoroutine(EncryptManager.decode("LgAbSw==")); 
					StartCoroutine(EncryptManager.decode("LgAbSykaBAY="));
					numberDown = 2;
				}
			});

		}
	}
	IEnumerator MoveDown()
	{
		while (true)
        {
            yield return new WaitForSeconds(Random.Range(3, 6));
            Transform p = pointDowns[Random.Range(0, pointDowns.Count)];
            enemyTrans.DOMove(p.position, 2).OnComplete(() =>
            {
                Shoot1();
                numberDown--;
                // When both lower moves are done, control returns to the upper loop with five
                // moves.
                if (numberDown == 0)
                {
                    StopCoroutine(EncryptManager.decode("LgAbSykaBAY="));
					StartCoroutine(EncryptManager.decode("LgAbSw=="));
					numberTop = 5;
                }
            });
        }
	}
	IEnumerator CheckDirectionPlayer()
	{
		while (true)
		{
			yield return new WaitForFixedUpdate();
			// The boss stops turning once the player is dead and keeps its last facing.
			if (!ControllerManager.GetSongoku().isDie)
			{
				if (enemyTrans.position.x < ControllerManager.GetSongoku().transform.position.x)
				{
					FlipRight();
				}
				else
				{
					FlipLeft();
				}
			}
		}
	}
	void Shoot()
	{
		for (int i = 0; i < 2; i++)
		{
			// The two shots fire 0.5 and 1.0 seconds after the move ends, and each one aims at the
			// player's position at the moment it fires.
			DOTween.Sequence().AppendInterval(i * 0.5f + 0.5f).AppendCallback(() =>
			{
				SetAnimationState(1, fireAnimation, false);
				BulletBoss bullet = PoolUtils.Spawn<BulletBoss>(EncryptManager.decode("OC0YQgEQBzUwABweGw=="), gunTip.position, Quaternion.identity);
				// The flight has a fixed duration rather than a speed; for example, bulletSpeed 10
				// with a 0.02 fixed step gives 10 × 5 × 0.02 = 1 second, whatever the distance.
				bullet.transform.DOMove(new Vector3(ControllerManager.GetSongoku().transform.position.x, ControllerManager.GetSongoku().transform.position.y + 0.2f), bulletSpeed * 5 * Time.fixedDeltaTime).OnComplete(() =>
				{
					PoolUtils.Spawn(EncryptManager.decode("OCoLSAgWBzU0Bh0IHA=="),bullet.transform.position, Quaternion.identity);
					bullet.DestroyBullet();
				});
			});
		}
	}
	void Shoot1()
	{
		SetAnimationState(1, fireAnimation, false);
		BulletBoss b1 = PoolUtils.Spawn<BulletBoss>(EncryptManager.decode("OC0YQgEQBzUwABweHQ=="), pointGrass[0].position, Quaternion.identity);
		// The two bullets start at the two grass points and move in opposite directions.
		b1.Move(true, bulletSpeed);

		BulletBoss b2 = PoolUtils.Spawn<BulletBoss>(EncryptManager.decode("OC0YQgEQBzUwABweHQ=="), pointGrass[1].position, Quaternion.identity);
		b2.Move(false, bulletSpeed);
	}
	void FlipLeft()
	{
		FlipFaceAsisX(false);
		// Mirrors the muzzle to the facing side and keeps its height.
		gunTip.localPosition = new Vector3(-1.03f, gunTip.localPosition.y);
	}
	void FlipRight()
	{
		FlipFaceAsisX(true);
		gunTip.localPosition = new Vector3(1.03f, gunTip.localPosition.y);
	}
	void Hurt()
	{
		// The isHurt flag gives 0.5 seconds of immunity after each hit, so overlapping triggers
		// deal damage only once.
		if (!isHurt)
		{
			SoundManager.Instance.PlaySound(EncryptManager.decode("FQoyRhgHBw=="));
			isHurt = true;
			SetAnimationState(1, hitAnimation, false);
			DOTween.Sequence().AppendInterval(0.5f).AppendCallback(() =>
            {
                isHurt = false;
            });
            // HP can go below zero, and the bar is still updated before Death runs.
            HP -= ControllerManager.GetSongoku ().attack;
            if(HP <=0 )
            {
                BossHP.Instance.Show(HP, maxHP);
				Death();
            }
            else
            {
                BossHP.Instance.Show(HP, maxHP);
            }
        }
    }

	void Death()
	{
		// The isDie guard stops a second lethal hit from running the death sequence again.
		if (!isDie)
		{
            BulletBoss[] bullets = FindObjectsOfType<BulletBoss>();
			if (bullets.Length > 0)
			{
				for (int i = 0; i < bullets.Length; i++)
				{ 
					PoolUtils.Despawn(bullets[i].transform);
				}
			}
			isDie = true;
			SetAnimationState(0, deathAnimation, false);
			ActiveMotorPlatform();
			EndGame();
			// This sequence is created after EndGame's KillAll, so it still runs and destroys the
			// boss two seconds later.
			DOTween.Sequence().AppendInterval(2).AppendCallback(() =>
            {
                UIMainManager.Instance.ShowPopupFinishBoss(numberStar);
                Destroy(gameObject);
            });
        }
	}
	public override void OnTriggerEnter2D ( Collider2D col )
	{
		// A melee hit leaves the collider in place, while a player bullet is despawned as well.
		if (col.CompareTag(Tags.BOX_FIGHTING))
		{
			PoolUtils.Spawn<BulletBoss>(EncryptManager.decode("OCoLSAgWBzU0Bh0IHA=="), new Vector3(enemyTrans.position.x, enemyTrans.position.y + collider2D.size.y / 2), Quaternion.identity);
			Hurt();
		}
		else if (col.CompareTag(Tags.BULLET_PLAYER))
		{
			PoolUtils.Spawn<BulletBoss>(EncryptManager.decode("OCoLSAgWBzU0Bh0IHA=="), new Vector3(enemyTrans.position.x, enemyTrans.position.y + collider2D.size.y / 2), Quaternion.identity);
			PoolUtils.Despawn(col.transform);
			Hurt();
		}
	}
	public void EndGame () 
	{
         // Every running tween is dropped without completing, so no pending OnComplete runs.
         // Tweens created after this call, such as the one in Death, are not affected.
         DOTween.KillAll();
         StopAllCoroutines();
         ControllerManager.Instance.EndLevel();
	}
}
