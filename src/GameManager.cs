using Rooster;

public class GameManager : SingletonGame<GameManager> {
	public bool test;
	public int level;
	// Set once the player has been revived by a video.
	public bool checkRelife;
}
