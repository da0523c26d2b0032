/*
 * Enemy subclass whose hurt, fighting, death and trigger methods have empty bodies.
 */
using UnityEngine;

public class EnemyFlying : EnemyBase {

	public void Hurt()
	{

	}

	public void Fighting()
	{

	}

	public void Death()
	{

	}

	public override void OnTriggerEnter2D(Collider2D col)
	{
		
	}
}
