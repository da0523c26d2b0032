using UnityEngine;

/// <summary>
/// The saved progress, over PlayerPrefs. Every Set adds its argument to the saved value.
/// </summary>
public static class GameSharedPref {

	public static int GetCoin()
	{
		return PlayerPrefs.GetInt("Coin");
	}

	public static void SetCoin(int coin)
	{
		PlayerPrefs.SetInt("Coin", GetCoin() + coin);
	}

	public static int GetLife()
	{
		return PlayerPrefs.GetInt("Life", 3);
	}

	public static void SetLife(int life)
	{
		PlayerPrefs.SetInt("Life", GetLife() + life);
	}

	public static int GetKame()
	{
		return PlayerPrefs.GetInt("Kame", 2);
	}

	public static void SetKame(int kame)
	{
		PlayerPrefs.SetInt("Kame", GetKame() + kame);
	}

	// Power counts in steps of 20.
	public static int GetPower()
	{
		return PlayerPrefs.GetInt("Power", 40);
	}

	public static void SetPower(int power)
	{
		PlayerPrefs.SetInt("Power", GetPower() + power);
	}

	public static int GetCurrentWorld()
	{
		return PlayerPrefs.GetInt("CurrentWorld", 1);
	}

	public static int GetCurrentLevel()
	{
		return PlayerPrefs.GetInt("CurrentLevel", 1);
	}

	public static bool IsMaxLife {
		get { return GetLife() >= 6; }
	}

	public static bool IsMaxKame {
		get { return GetKame() >= 6; }
	}

	public static bool IsMaxPower {
		get { return GetPower() >= 120; }
	}

	public static void RemoveAds()
	{
		PlayerPrefs.SetInt("RemoveAds", 1);
	}

	// Stars won on the current level, e.g. key "Stars1-2" for world 1, level 2.
	public static void SetRecieveKillBoss(int stars)
	{
		PlayerPrefs.SetInt("Stars" + GetCurrentWorld() + "-" + GetCurrentLevel(), stars);
	}
}
