/// <summary>
/// The player's controller: the enemy controller, plus releasing one direction at a time.
/// </summary>
public class SongokuController2D : EnemyController2D {

	public void MoveLeftUp()
	{
		left = false;
	}

	public void MoveRightUp()
	{
		right = false;
	}
}
