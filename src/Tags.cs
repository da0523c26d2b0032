/// <summary>
/// Tag strings compared with object tags. Pickups collect only on PLAYER.
/// </summary>
public static class Tags {
	public const string UNTAGGED = "Untagged";
	public const string AREA_DEATH = "AreaDeath";
	public const string BULLET_PLAYER = "BulletPlayer";
	public const string BOX_FIGHTING = "BoxFighting";
	public const string PLAYER = "Player";
}
