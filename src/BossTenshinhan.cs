/*
 * Runs a boss fight as a looping four-stage attack cycle driven by DOTween timers, along with two
 * coroutines started by name in Start. Each stage schedules numberShoot timed callbacks, and the
 * last one starts the next stage: aimed shots from a stand point, a flight to pointFly with bullet
 * rings, rings from random side points, and a return to the other stand with a two-way shot before
 * starting over. The stages share the indexCheck counter and the tempStand point. Trigger hits go
 * through Hurt, which can lead to Death and then EndGame.
 */
using System.Collections;
using DG.Tweening;
using Rooster;
using UnityEngine;

public class BossTenshinhan : EnemyBase
{
    [Header("Danh sách animation")]
    [SpineAnimation]
    public string fireAnimation;

    [SpineAnimation]
    public string walkAnimation;

    [SpineAnimation]
    public string jumpAnimation;

    [SpineAnimation]
    public string idleAnimation;

    [SpineAnimation]
    public string deathAnimation;

    [SpineAnimation]
    public string hitAnimation;

    [SpineAnimation]
    public string defiantAnimation;

    [Header("Cấu hình boss")]
    public Transform pointStand1;

    public Transform pointStand2;

    public Transform pointFly;

    public GameObject FireBoss;

    public Transform pointBullet1;

    public Transform pointBullet2;


    public Transform gunTip;

    public float fireRate;

    public float timeSpawnBeam;

    /// <summary>
    /// Passed to the finish popup when the boss dies.
    /// </summary>
    public int numberStar;

    /// <summary>
    /// Number of timed callbacks in each stage; the callback that brings indexCheck up to this
    /// value starts the next stage.
    /// </summary>
    public int numberShoot = 4;

    /// <summary>
    /// Shared by all stages, and reset to 0 once a stage has handed off.
    /// </summary>
    private int indexCheck;

    /// <summary>
    /// The stand the boss fires stage one from; GetTempStand switches it between the two stand
    /// points.
    /// </summary>
    private Transform tempStand;

    /// <summary>
    /// HP as it was in Start, used as the full value for the health bar.
    /// </summary>
    private float maxHP;

    /// <summary>
    /// True for 0.5 s after a hit, during which Hurt ignores further hits.
    /// </summary>
    private bool isHurt;

    private bool isDie;


    private string skill1 = EncryptManager.decode("OC0YQgEQBzUwABweHA==");

    private string skill2 = EncryptManager.decode("OC0YQgEQBzUwABweGg==");

    private string skill3 = EncryptManager.decode("OC0YQgEQBzUwABweHQ==");

    private string skill4 = EncryptManager.decode("OC0YQgEQBzUwABweGw==");

    private void Start()
    {
        // Setting tempStand here means the first call to GetTempStand returns pointStand2.
        tempStand = pointStand1;
        maxHP = HP;
        DeactiveMotorPlatform();
        StartCoroutine(EncryptManager.decode("IAcITQYxGhoXDBsEQQw/FU8OCgA="));
        StartCoroutine(EncryptManager.decode("MB8MWQA3Fgkf"));
        ActionShootSkill1();
    }

    private IEnumerator SpawmBeam()
    {
        while (true)
        {
            yield return new WaitForSeconds(timeSpawnBeam);
            // LimitBeam lives on the level and is only incremented here, so beams stop spawning
            // once three are counted.
            if (LevelManager.Instance.LimitBeam < 3)
            {
                // Picks a random x between the two stand points, at stand height raised by half
                // the collider height.
                var point = Random.Range(pointStand1.position.x, pointStand2.position.x);
                PoolUtils.Spawn(EncryptManager.decode("OC0ITwAo"), new Vector3(point, pointStand1.position.y + collider2D.size.y / 2), Quaternion.identity);
                LevelManager.Instance.LimitBeam++;
            }
        }
    }

    private IEnumerator CheckDirectionPlayer()
    {
        while (true)
        {
            yield return new WaitForFixedUpdate();
            // While the player is dead the boss keeps the last direction it faced.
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

    private void ActionShootSkill1()
    {
        // Snaps the boss to the current stand, so the aimed shots always start from one of the two
        // stand points.
        enemyTrans.position = tempStand.position;
        for (var i = 1; i <= numberShoot; i++)
        {
            // Each sequence waits fireRate times i. For example, with fireRate 0.5 and numberShoot
            // 4, shots fire at 0.5, 1.0, 1.5 and 2.0 s, and the shot at 2.0 s starts stage two.
            DOTween
                .Sequence()
                .AppendInterval(fireRate * i)
                .AppendCallback(() =>
                {
                    SoundManager.Instance.PlaySound(EncryptManager.decode("FwoDcR4eGgQeXg=="));
                    SetAnimationState(1, fireAnimation, false);
                    var bullet = PoolUtils.Spawn<BulletBoss>(skill1, gunTip.position, Quaternion.identity);
                    bullet.Move(FlipFace, bulletSpeed);
                    indexCheck++;
                    if (indexCheck == numberShoot)
                    {
                        // The next stage's callbacks are scheduled for later, so resetting
                        // indexCheck just after this call still happens before they run.
                        ActionShootSkill2();
                        indexCheck = 0;
                    }
                });
        }
    }

    private void ActionShootSkill2()
    {
        Vector3[] path = new Vector3[] { enemyTrans.position, pointFly.position };
        // Waits 1 s, then flies to pointFly in 1 s along a straight line; the volleys are only
        // scheduled when the flight completes.
        enemyTrans
            .DOPath(path, 1, pathMode: PathMode.Ignore, gizmoColor: Color.green)
            .SetDelay(1)
            .SetEase(Ease.Linear)
            .OnComplete(() =>
            {
                FireBoss.SetActive(true);
                for (var i = 1; i <= numberShoot; i++)
                {
                    DOTween
                        .Sequence()
                        .AppendInterval(fireRate * i)
                        .AppendCallback(() =>
                        {
                            SetAnimationState(1, fireAnimation, false);
                            SoundManager.Instance.PlaySound(EncryptManager.decode("FwoDcR4eGgQeXQ=="));
                            // Eight bullets rotated by 45 degrees times j, at 0, 45, and so on up
                            // to 315, form a full ring.
                            for (var j = 0; j < 8; j++)
                            {
                                var bullet =
                                     PoolUtils.Spawn<BulletBoss>(skill2, gunTip.position, Quaternion.Euler(0, 0, 45 * j));
                                bullet.Move(FlipFace, bulletSpeed);
                            }
                            indexCheck++;
                            if (indexCheck == numberShoot)
                            {
                                ActionShootSkill2Expand();
                                indexCheck = 0;
                            }

                        });
                }
            });
    }

    private void ActionShootSkill2Expand()
    {
        Transform[] points = new Transform[] { pointBullet1, pointBullet2 };
        for (var i = 1; i <= numberShoot; i++)
        {
            DOTween
                .Sequence()
                .AppendInterval(fireRate * i)
                .AppendCallback(() =>
                {
                    SoundManager.Instance.PlaySound(EncryptManager.decode("FwoDcR4eGgQeXg=="));
                    SetAnimationState(1, fireAnimation, false);
                    // Each volley picks one of the two side points at random, so the same point
                    // can come up several times in a row.
                    var point = points[Random.Range(0, points.Length)].position;
                    for (var j = 0; j < 8; j++)
                    {
                        var bullet = PoolUtils.Spawn<BulletBoss>(skill4, point, Quaternion.Euler(0, 0, 45 * j));
                        bullet.Move(FlipFace, bulletSpeed);
                    }

                    indexCheck++;
                    if (indexCheck == numberShoot)
                    {
                        ActionShootSkill3();
                        indexCheck = 0;
                    }
                });
        }
    }

    private void ActionShootSkill3()
    {
        // GetTempStand switches to the other stand before the move, so the boss alternates sides
        // from one cycle to the next.
        Vector3[] path = new Vector3[] { enemyTrans.position, GetTempStand().position };
        enemyTrans
            .DOPath(path, 0.5f, pathMode: PathMode.Ignore, gizmoColor: Color.green)
            .SetDelay(1)
            .SetEase(Ease.Linear)
            .OnComplete(() =>
            {
                SoundManager.Instance.PlaySound(EncryptManager.decode("FwoDcR4eGgQeXA=="));
                FireBoss.SetActive(false);
                SetAnimationState(1, fireAnimation, false);
                var bullet = PoolUtils.Spawn<BulletBoss>(skill3, enemyTrans.position, Quaternion.identity);
                // Two bullets leave from the boss's body, one for each value of the facing flag,
                // so they travel in opposite directions.
                bullet.Move(true, bulletSpeed);
                var bullet1 = PoolUtils.Spawn<BulletBoss>(skill3, enemyTrans.position, Quaternion.identity);
                bullet1.Move(false, bulletSpeed);
                // After a 2 s pause the cycle starts again, and ActionShootSkill1 snaps the boss
                // to the stand it just reached.
                DOTween
                .Sequence()
                .AppendInterval(2)
                .AppendCallback(() =>
                {
                    ActionShootSkill1();
                });
            });
    }

    private Transform GetTempStand()
    {
        // Only null if tempStand was cleared before the first call; in that case it falls back to
        // pointStand1.
        if (tempStand == null)
        {
            tempStand = pointStand1;
        }
        else if (tempStand == pointStand1)
        {
            tempStand = pointStand2;
        }
        else
        {
            tempStand = pointStand1;
        }

        return tempStand;
    }

    private void FlipLeft()
    {
        FlipFaceAsisX(false);
        // Moves the muzzle to the side the boss faces, so bullets spawn in front of it.
        gunTip.localPosition = new Vector3(-0.51f, gunTip.localPosition.y);
    }

    private void FlipRight()
    {
        FlipFaceAsisX(true);
        gunTip.localPosition = new Vector3(0.51f, gunTip.localPosition.y);
    }

    private void Hurt()
    {
        if (isHurt == false)
        {
            SoundManager.Instance.PlaySound(EncryptManager.decode("FwoDcQUcBw=="));
            isHurt = true;
            SetAnimationState(1, hitAnimation, false);
            DOTween
                .Sequence()
                .AppendInterval(0.5f)
                .AppendCallback(() =>
                {
                    isHurt = false;
                });
            // Damage is the player's attack value at the moment of the hit; HP can go below zero,
            // and the bar is drawn with that value.
            HP -= ControllerManager.GetSongoku().attack;
            if (HP <= 0)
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

    private void Death()
    {
        if (isDie == false)
        {
            // Returns every active BulletBoss in the scene, and each one goes back to the pool
            // before the death animation plays.
            var bullets = FindObjectsOfType<BulletBoss>();
            if (bullets.Length > 0)
            {
                for (var i = 0; i < bullets.Length; i++)
                {
                    PoolUtils.Despawn(bullets[i].transform);
                }
            }
            isDie = true;
            // Track 0 is used here, while the attack and hit animations play on track 1.
            SetAnimationState(0, deathAnimation, false);
            ActiveMotorPlatform();
            // EndGame kills every tween, so the delayed popup sequence below has to be created
            // after this call to survive.
            EndGame();
            DOTween
                .Sequence()
                .AppendInterval(2)
                .AppendCallback(() =>
                {
                    UIMainManager.Instance.ShowPopupFinishBoss(numberStar);
                    // Destroying the boss after the popup also ends any of its own work that is
                    // still pending.
                    Destroy(gameObject);
                });
        }
    }

    public override void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag(Tags.BOX_FIGHTING))
        {
            // Spawns the hit effect at the centre of the boss's body before any damage is applied.
            PoolUtils.Spawn<BulletBoss>(EncryptManager.decode("OCoLSAgWBzU0Bh0IHA=="), new Vector3(enemyTrans.position.x, enemyTrans.position.y + collider2D.size.y / 2), Quaternion.identity);
            Hurt();
        }
        else if (col.CompareTag(Tags.BULLET_PLAYER))
        {
            PoolUtils.Spawn<BulletBoss>(EncryptManager.decode("OCoLSAgWBzU0Bh0IHA=="), new Vector3(enemyTrans.position.x, enemyTrans.position.y + collider2D.size.y / 2), Quaternion.identity);
            // The player's bullet goes back to the pool, so it hits only once.
            PoolUtils.Despawn(col.transform);
            Hurt();
        }
    }

    public void EndGame()
    {
        // KillAll drops tweens without completing them, so no queued attack fires.
        DOTween.KillAll();
        // Stops the beam spawner and the facing check that Start launched.
        StopAllCoroutines();
        ControllerManager.Instance.EndLevel();
    }
}
