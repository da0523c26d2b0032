// Stand-in for the game's string decoder: the hidden strings stay hidden, so decode hands its
// argument back unchanged (see shared/GAPS.md §2).
public static class EncryptManager
{
	public static string decode(string value)
	{
		return value;
	}
}
