/*
 * Drives a PlatformerMotor2D from flags set by other code. MoveLeft, MoveRight and Jump set the
 * left, right and up flags, and Update turns them into motor input every frame. In FreedomState
 * the motor reads the Horizontal and Vertical input axes instead. In any other state,
 * FreedomStateRestore copies the saved one-way platform settings back only when _restored is
 * false.
 */
using UnityEngine;

[RequireComponent( typeof( PlatformerMotor2D ) )]

public class EnemyController2D : MonoBehaviour {

	// component cua player de su dung
	private PlatformerMotor2D _motor;
	private bool _enableOneWayPlatforms;
	private bool _oneWayPlatformsAreWalls;
	private bool _restored=true;

	protected bool left, right, up;
	[HideInInspector]
	public bool IsWalk = true;
	private bool stopController = false;
	private float currentSpeedWalk;
	private bool isJumping;

	// Use this for initialization
	private void Start () {
	
		_motor = GetComponent<PlatformerMotor2D>();
		currentSpeedWalk = _motor.groundSpeed;
	}
	
	private void FreedomStateRestore( PlatformerMotor2D motor )
	{
		if( this._restored )
			return;
		
		this._restored = true;          
		this._motor.enableOneWayPlatforms = this._enableOneWayPlatforms;
		this._motor.oneWayPlatformsAreWalls = this._oneWayPlatformsAreWalls;
	}
	// Update is called once per frame
	private void Update () 
	{
		if(_motor.motorState != PlatformerMotor2D.MotorState.FreedomState)
		{
			FreedomStateRestore(_motor);
		}


		if( _motor.motorState == PlatformerMotor2D.MotorState.FreedomState )
		{
			_motor.normalizedXMovement = Input.GetAxis("Horizontal");
			_motor.normalizedYMovement = Input.GetAxis("Vertical");
			
			return;
		}

		// isJumping lets one held jump flag start only one jump. It is cleared only by JumpUp.
		if( up 
		   && _motor.motorState != PlatformerMotor2D.MotorState.Jumping 
		   && !isJumping)
		{

			isJumping = true;
			_motor.Jump(); 
			_motor.DisableRestrictedArea();
		}
		
		// If both flags are set, left wins. When IsWalk is false, horizontal input is 0 whatever
		// the flags say.
		if( left && IsWalk)
			_motor.normalizedXMovement = -1f;
		else if( right && IsWalk)
			_motor.normalizedXMovement = 1f;
		else
			_motor.normalizedXMovement = 0f;
	}

	public void StopWalk()
	{
		IsWalk = false;
	}



	public void ResetWalk()
	{
		left = false;
		right = false;
	}

	public void Walk()
	{
		IsWalk = true;	
	}

	/// <summary>
	/// Swaps the direction. If neither flag is set, nothing changes.
	/// </summary>
	public void RevertWalk()
	{
		if(left)
		{
			right = true;
			left = false;
		}
		else if(right)
		{
			right = false;
			left = true;
		}
	}

	public void MoveLeft()
	{
		left = true;
	}

	public void MoveRight()
	{
		right = true;
	}

	public void Jump()
	{
		up = true;
	}

	public void JumpUp()
	{
		isJumping = false;
		up = false;
	}

	/// <summary>
	/// Scales the ground speed saved in Start, so repeated calls do not stack: a base of 4 with
	/// speed 1.5 gives 6 every time.
	/// </summary>
	public void MoveFast(float speed)
	{
		_motor.groundSpeed = currentSpeedWalk * speed;
	}

	public void ResetMoveFast()
	{
		_motor.groundSpeed = currentSpeedWalk;
	}
}
