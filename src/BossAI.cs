using UnityEngine;

/// <summary>
/// Told by its tracker about a kame: jumps over it while it is detected.
/// </summary>
public class BossAI : MonoBehaviour {

	public void OnDetectedPlayer(GameObject kame)
	{
		GetComponent<EnemyController2D>().Jump();
	}

	public void OnNotDetectedPlayer(GameObject kame)
	{
		GetComponent<EnemyController2D>().JumpUp();
	}
}
