public static class Constants {
	public const string SHOP_MAX_ITEM = "You already have the most of this item.";
	public const string SHOP_BUY_ITEM = "Do you want to buy this item?";

	// Pool names of the explosion effects.
	public static readonly string[] ExplosionArrs = { "Explosion1", "Explosion2" };
}
