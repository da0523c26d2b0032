/*
 * A singleton spawn point whose newPosition gives its current world position.
 */
using UnityEngine;
using Rooster;

public class BeginPoint : SingletonGame<BeginPoint> {

	public Vector3 newPosition()
	{
		return transform.position;
	}
}
