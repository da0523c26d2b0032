/// <summary>
/// Formats seconds as two-digit minutes and seconds, so 125 gives 02:05.
/// </summary>
public static class Utils {
	public static string ConvertSecondToTimer(int seconds)
	{
		return string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
	}
}
