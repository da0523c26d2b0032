using UnityEngine;

public class EnemyAI : MonoBehaviour {
	public EnemyAIType aiType;

	// Walks toward the player's side.
	public void WalkDetectedAction()
	{
		EnemyController2D controller = GetComponent<EnemyController2D>();
		controller.ResetWalk();
		if(ControllerManager.GetSongoku().transform.position.x < transform.position.x)
			controller.MoveLeft();
		else
			controller.MoveRight();
		controller.Walk();
	}

	// Stops a walking enemy, starts a stopped one.
	public void SlientDetectedAction()
	{
		EnemyController2D controller = GetComponent<EnemyController2D>();
		if(controller.IsWalk)
			controller.StopWalk();
		else
			controller.Walk();
	}
}
