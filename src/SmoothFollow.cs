using UnityEngine;
using Rooster;

/// <summary>
/// The camera: while following, eases its x and y toward the target's, keeping its own z.
/// </summary>
public class SmoothFollow : SingletonGame<SmoothFollow> {
	public Transform target;
	public bool isFollow;

	public void SetTarget(Transform target)
	{
		this.target = target;
	}

	public void ActiveCamera()
	{
		isFollow = true;
	}

	void LateUpdate()
	{
		if(!isFollow || target == null)
			return;

		// Closes a tenth of the gap each frame.
		Vector3 pos = transform.position;
		pos.x += (target.position.x - pos.x) * 0.1f;
		pos.y += (target.position.y - pos.y) * 0.1f;
		transform.position = pos;
	}
}
