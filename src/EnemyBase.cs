/*
 * Base class for enemies. Awake caches the transform, motor, skeleton animation, collider,
 * renderer, HP bar and controller from the same object, and the members wrap these for flipping,
 * animation, tinting and enabling motion. Subclasses override the empty virtual collision and
 * trigger hooks. AddReward spawns pickups from pools just above the enemy.
 */
using UnityEngine;
using PathologicalGames;
using Rooster;

public class EnemyBase : MonoBehaviour {

	[HideInInspector]
	public Transform enemyTrans;
	protected SkeletonAnimation skeletonAnimation;
	[HideInInspector]
	public BoxCollider2D collider2D;
	protected MeshRenderer meshRederer;
	protected PlatformerMotor2D _motor;
	protected float currentIndexScale;
	protected EnemyHPBar enemyHPBar;
	[HideInInspector]
	public EnemyController2D enemyController2D;
	protected EnemyController2D enm2D;
	/// <summary>
	/// Records the last name passed to either animation setter. GetStateAnimation returns this
	/// value rather than reading the skeleton.
	/// </summary>
	protected string animationName;

	[Header("Chỉ số enemy")]
	public float attack;
	public float HP;
	public Transform bullet;

	[Header("Chỉ số Bullet")]
	public float bulletSpeed;

	[Header("LayerMask Cho từng AI")]
	public LayerMask groundLayerMask;
	public LayerMask playerlayerMask;
	public LayerMask deathMask;

	[Header("Phần thưởng Enemy khi chết")]
	public int rewardCoin;
	public int rewardBeam;
	public int rewardLife;

	void Awake()
	{
		enemyTrans = transform;
		_motor = GetComponent<PlatformerMotor2D>();
		skeletonAnimation = GetComponent<SkeletonAnimation>();
		collider2D = GetComponent<BoxCollider2D>();
		meshRederer = GetComponent<MeshRenderer>();
		currentIndexScale = enemyTrans.localScale.y;
		enemyHPBar = GetComponent<EnemyHPBar>();
		enemyController2D = GetComponent<EnemyController2D>();
		enm2D = GetComponent<EnemyController2D>();
	}
	
	public bool FlipFace{
		get { return skeletonAnimation.skeleton.flipX;}
	}

	public virtual void FlipFaceAsisX(bool flip)
	{
		skeletonAnimation.skeleton.flipX = flip;
	}

	public void FlipFaceAsisY(bool flip)
	{
		skeletonAnimation.skeleton.flipY = flip;
	}
	public void SetAnimationName(string animationName)
	{
		this.animationName = animationName;
		skeletonAnimation.AnimationName = animationName;
	}
	/// <summary>
	/// Unlike SetAnimationName, this starts the animation on a given track and sets whether it
	/// loops.
	/// </summary>
	public void SetAnimationState(int trackIndex, string animationName, bool loop)
	{
		this.animationName = animationName;
		skeletonAnimation.state.SetAnimation(trackIndex, animationName, loop);
	}

	public string GetStateAnimation()
	{
		return animationName;
	}

	/// <summary>
	/// Turning off the controller stops its Update from feeding movement to the motor.
	/// </summary>
	public void DeacticePlayerPlatform()
	{
		enemyController2D.enabled = false;
	}

	public void DeactiveMotorPlatform()
	{
		_motor.enabled = false;
	}

	public void ActiveMotorPlatform()
	{
		_motor.enabled = true;
	}

	public virtual void OnCollisionEnter2D(Collision2D col)
	{

	}

	public virtual void OnTriggerEnter2D(Collider2D col)
	{
		
	}

	public virtual void OnTriggerExit2D(Collider2D col)
	{

	}

	/// <summary>
	/// Each reward count spawns that many pickups at the same point, 0.6 above the enemy with z set
	/// to 0, and calls Drop on each one. For example, rewardCoin 3 gives three coins.
	/// </summary>
	public void AddReward()
	{
		if(rewardCoin > 0)
		{
			for(int i = 0; i< rewardCoin; i++)
			{
				Coin coin = PoolUtils.Spawn<Coin>(EncryptManager.decode("OCwCRwMGMQcKMg=="), new Vector3(enemyTrans.position.x,enemyTrans.position.y+ 0.6f), Quaternion.identity);
				coin.Drop();
			}
		}

		if(rewardBeam > 0)
		{
			for(int i = 0; i< rewardBeam; i++)
			{
				Beam beam = PoolUtils.Spawn<Beam>(EncryptManager.decode("OC0ITwA3HBAv"), new Vector3(enemyTrans.position.x,enemyTrans.position.y+ 0.6f), Quaternion.identity);
				beam.Drop();
			}
		}

		if(rewardLife > 0)
		{
			for(int i = 0; i< rewardLife; i++)
			{
				Life life = PoolUtils.Spawn<Life>(EncryptManager.decode("OCMESAg3HBAv"), new Vector3(enemyTrans.position.x,enemyTrans.position.y+ 0.6f), Quaternion.identity);
				life.Drop();
			}
		}
	}

	public void SetColor(Color color)
	{
		skeletonAnimation.skeleton.SetColor (color);
	}

	public void SetTimeScale(float ts)
	{
		skeletonAnimation.timeScale = ts;
	}
}
