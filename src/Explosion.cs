/*
 * Pooled effect: each time it is enabled it restarts its sprite animation from the first frame and
 * starts a coroutine by a decoded name.
 */
using UnityEngine;
using System.Collections;
using Rooster;

public class Explosion : MonoBehaviour {

	private tk2dSpriteAnimator anim;
	private Transform trans;
	public float timeDestroy = 0.8f;


	// Use this for initialization
	void Awake () {
		trans = transform;
		anim = GetComponent<tk2dSpriteAnimator>();
	}

	void OnEnable()
	{
		StartCoroutine(EncryptManager.decode("JwoeWh8aCi0KHwMCXQsAFw=="));

		if(anim != null)
		{
			anim.StopAndResetFrame();
			anim.Play();
		}
	}

	/// <summary>
	/// Drops any wait that is still running when the object is disabled.
	/// </summary>
	void OnDisable()
	{
		StopAllCoroutines();
	}


	/// <summary>
	/// Returns the object to the pool after timeDestroy seconds.
	/// </summary>
	IEnumerator DestroyExplosion()
	{
		yield return new WaitForSeconds(timeDestroy);

		PoolUtils.Despawn(trans);
	}
}
