// Stand-in for the platformer motor (PlatformerMotor2D): a small working replacement that walks
// and jumps an object without physics.
using UnityEngine;

public class PlatformerMotor2D : MonoBehaviour
{
	public enum MotorState { OnGround, Jumping, FreedomState }

	const float JumpSpeed = 8f, Gravity = 20f;

	public float groundSpeed = 8f;
	public float normalizedXMovement, normalizedYMovement;
	public bool enableOneWayPlatforms, oneWayPlatformsAreWalls;
	public MotorState motorState;
	public bool facingLeft;
	float ySpeed, height;

	public void Jump()
	{
		if (motorState != MotorState.OnGround) return;
		motorState = MotorState.Jumping;
		ySpeed = JumpSpeed;
		height = 0;
	}

	// No restricted area in this stand-in.
	public void DisableRestrictedArea() { }

	void FixedUpdate()
	{
		float dt = Time.fixedDeltaTime;
		Vector3 p = transform.position;
		p.x += normalizedXMovement * groundSpeed * dt;
		if (normalizedXMovement != 0) facingLeft = normalizedXMovement < 0;
		if (motorState == MotorState.Jumping)
		{
			ySpeed -= Gravity * dt;
			p.y += ySpeed * dt;
			height += ySpeed * dt;
			// Lands back at the height it left.
			if (height <= 0)
			{
				p.y -= height;
				motorState = MotorState.OnGround;
			}
		}
		transform.position = p;
	}
}
