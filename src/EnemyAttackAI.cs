/*
 * Passes TargetTracker detection events to the EnemyAI by its aiType. Walk_Detected acts only when
 * the player is detected, while Slient_Detected runs the same action both when the player is
 * detected and when it is lost.
 */
using UnityEngine;
using PathologicalGames;

public class EnemyAttackAI : MonoBase {

	public TargetTracker tracker;
	public EnemyAI enemyAI;

	void Start()
	{
		tracker = GetComponent<TargetTracker>();
	}

	//Called when a new target is detected
	public void OnDetectedPlayer(Songoku songoku)
	{
		switch(enemyAI.aiType)
		{
		case EnemyAIType.Walk_Detected:
			{
				enemyAI.WalkDetectedAction();
			}break;
		case EnemyAIType.Slient_Detected:
			{
				enemyAI.SlientDetectedAction();
			}break;
		}

	}

	public void OnNotDetectedPlayer(Songoku songoku)
	{
		switch(enemyAI.aiType)
		{
		case EnemyAIType.Walk_Detected:
			{
			}break;

		case EnemyAIType.Slient_Detected:
			{
				enemyAI.SlientDetectedAction();
			}break;
		}
	}
}
