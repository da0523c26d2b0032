using Rooster;

public class LevelManager : SingletonGame<LevelManager> {
	// Seconds left.
	public int time;
	// Beams lying in the level.
	public int LimitBeam;

	public int GetTimeRemaining()
	{
		return time;
	}
}
