// Stand-in for the game's string decoder: the hidden strings stay hidden, so decode hands its
// argument back unchanged. A hidden name still works as a key where both sides write the same
// call; a coroutine started by a hidden name can't be found and, as in Unity, is not started.
public static class EncryptManager
{
	public static string decode(string value)
	{
		return value;
	}
}
