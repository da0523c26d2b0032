using UnityEngine;
using DG.Tweening;
using Rooster;

/// <summary>
/// Base of the pickups: collected, then despawned, when the player touches it.
/// </summary>
public abstract class Pickup : MonoBehaviour {

	// Pops up from where it spawned and lands a little aside.
	public void Drop()
	{
		transform.DOLocalJump(transform.localPosition + new Vector3(Random.Range(-1f, 1f), 0), 1.5f, 1, 0.6f);
	}

	protected abstract void Collect();

	void OnTriggerEnter2D(Collider2D col)
	{
		if(col.CompareTag(Tags.PLAYER))
		{
			Collect();
			PoolUtils.Despawn(transform);
		}
	}
}
