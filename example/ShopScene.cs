/*
 * Builds the shop's objects through Prefabs and wires them into a new ShopManager's fields, so the
 * manager starts with its labels, panels and icons already set. Build creates the root, the two
 * panels and three icons, then calls Item for each item type to add a row under the Shop panel.
 * Last, it activates the root and adds the confirm popup.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The shop, built as Unity loads the scene: a row for each item with six icon slots, the coin
/// panel and the in-app panel, the confirm popup and the sounds.
/// </summary>
public static class ShopScene
{
	public const string Name = "ShopScene";

	public static void Build()
	{
		Prefabs.Sound(new string[0], EncryptManager.decode("ARoZWgIbLAseBgwG"));
		var go = Prefabs.Root("ShopManager");
		var shop = go.AddComponent<ShopManager>();
		shop.txtCoin = Prefabs.Add<UILabel>(go, "TextCoin");
		shop.shop = Prefabs.Child(go, "Shop").transform;
		shop.shopInApp = Prefabs.Child(go, "ShopInApp", 1500).transform;
		shop.buttonShop = Prefabs.Child(go, "ButtonShop");
		shop.buttonShop.SetActive(false);
		shop.animCurve = AnimationCurve.Linear(0, 0, 1, 1);
		// All three icons start at the same point, (-622, -597).
		shop.IconHeart = Prefabs.Child(go, "IconHeart", -622, -597).transform;
		shop.IconKame = Prefabs.Child(go, "IconKame", -622, -597).transform;
		shop.IconPower = Prefabs.Child(go, "IconPower", -622, -597).transform;
		// Rows stack downward: Heart at y 200, Kame at 0, Power at -200.
		Item(shop.shop.gameObject, "Heart", ShopItemType.Heart, 200);
		Item(shop.shop.gameObject, "Kame", ShopItemType.Kame, 0);
		Item(shop.shop.gameObject, "Power", ShopItemType.Power, -200);
		go.SetActive(true);
		Prefabs.Confirm();
	}

	static void Item(GameObject parent, string title, ShopItemType type, float y)
	{
		var item = Prefabs.Add<ShopItem>(parent, title, 0, y);
		item.title = title;
		item.type = type;
		item.txtTitle = Prefabs.Add<UILabel>(item.gameObject, "Title");
		item.txtCoin = Prefabs.Add<UILabel>(item.gameObject, "Price");
		item.maxSprite = Prefabs.Child(item.gameObject, "Max");
		item.iconList = new List<GameObject>();
		// iconList gets the Icon child of each of the six slots, in the order Children returns
		// them.
		foreach (var slot in Prefabs.Children(item.gameObject, "Slot", 6, 80))
			item.iconList.Add(Prefabs.Child(slot, "Icon"));
	}
}
