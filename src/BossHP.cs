/*
 * Clips the boss bar to hp/maxHP, so 80 of 160 shows half.
 */
using UnityEngine;
using Rooster;

public class BossHP : SingletonGame<BossHP> {
	public tk2dClippedSprite bar;

	public void Show(float hp, float maxHP)
	{
		bar.ClipRect = new Rect(0, 0, hp/maxHP, 1);
	}
}
