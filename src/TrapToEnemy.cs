/*
 * Trap that reacts to a player bullet entering its trigger.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class TrapToEnemy : MonoBehaviour {

	public float farFall = 0;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnTriggerEnter2D(Collider2D col)
	{
		if(col.CompareTag(Tags.BULLET_PLAYER))
		{
			Action();
		}
	}

	/// <summary>
	/// A farFall of 0 destroys the object. Otherwise the collider is turned off and the object
	/// jumps down by farFall, with a duration of 0.15 s per unit: farFall 4 takes 0.6 s.
	/// </summary>
	public void Action()
	{
		if(farFall == 0)
			Destroy(gameObject);
		
		gameObject.GetComponent<Collider2D>().enabled = false;
		transform.DOLocalJump(transform.localPosition + Vector3.down * farFall, 5, 1, 0.15f * farFall).SetEase(Ease.OutQuad);
	}
}
