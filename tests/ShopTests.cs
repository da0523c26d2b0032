/*
 * Each test loads the shop scene, drives it with text commands through Do, and then checks the
 * saved values, the row labels, the active icons, the panel positions and the state recorded by
 * the ad, analytics and in-app singletons. The static helpers read that state back: rows are
 * looked up by type, console output is captured around a command, and positions are compared
 * through their formatted strings.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests : SceneTest
{
	static ShopItem Row(ShopItemType type)
	{
		// First throws if no row of this type exists, so a missing row fails the test.
		return Object.FindObjectsOfType<ShopItem>().First(i => i.type == type);
	}

	static void Shows(ShopItemType type, string price, int icons)
	{
		Assert.Equal(price, Row(type).txtCoin.text);
		// Counts the icons whose own active flag is set, which is the number of steps already
		// owned.
		Assert.Equal(icons, Row(type).iconList.Count(i => i.activeSelf));
	}

	// The services' stand-ins only log to the console.
	static string Logged(string command)
	{
		var log = new System.IO.StringWriter();
		var console = System.Console.Out;
		System.Console.SetOut(log);
		try { Do(command); }
		finally { System.Console.SetOut(console); }
		return log.ToString();
	}

	static void At(Vector3 expected, Vector3 actual)
	{
		// Comparing formatted strings lets float differences below the format's rounding pass.
		Assert.Equal(expected.ToString(), actual.ToString());
	}

	static void Panels(float shop, float inApp)
	{
		var manager = Find<ShopManager>();
		// Only x varies between the two panel states; y and z must stay zero.
		At(new Vector3(shop, 0), manager.shop.localPosition);
		At(new Vector3(inApp, 0), manager.shopInApp.localPosition);
	}

	[Fact]
	public void ShopOpensWithCoinsBannerAndRowsFromTheSave()
	{
		Load(ShopScene.Name);
		GameSharedPref.SetCoin(1234);
		GameSharedPref.SetLife(3);
		GameSharedPref.SetPower(40);
		// Cleared first, so the check below proves that opening the shop shows the banner.
		Rooster.Singleton<AdmobManager>.Instance.bannerShown = false;
		var log = Logged("shop");
		Assert.Equal("1234", Find<ShopManager>().txtCoin.text);
		Assert.True(Rooster.Singleton<AdmobManager>.Instance.bannerShown);
		Assert.Contains("screen " + ScreenTrack.ShopScene, log);
		Assert.Equal(new[] { "Heart", "Kame", "Power" }, Object.FindObjectsOfType<ShopItem>().Select(i => i.txtTitle.text));
		Shows(ShopItemType.Heart, EncryptManager.decode(@"Lg4V"), 6);
		Shows(ShopItemType.Kame, "500", 2);
		Shows(ShopItemType.Power, "12000", 4);
		Assert.True(Row(ShopItemType.Heart).maxSprite.activeSelf);
		Assert.False(Row(ShopItemType.Power).maxSprite.activeSelf);
	}

	[Fact]
	public void BuyingWithCoinsGrantsOneStepAndFliesTheIconIn()
	{
		Load(ShopScene.Name);
		GameSharedPref.SetCoin(3950);
		var shop = Find<ShopManager>();
		Do("buy heart");
		// Buying asks for confirmation first, so coins stay at 3950 until "yes".
		Assert.Equal(Constants.SHOP_BUY_ITEM, Find<PopupConfirm>().txtMessage.text);
		Assert.Equal(3950, GameSharedPref.GetCoin());
		Do("yes", "buy kame", "yes", "buy power", "yes");
		// The three confirmed purchases cost 3950 − 50 = 3900 coins in total.
		Assert.Equal(new[] { 4, 3, 60, 50 }, new[] { GameSharedPref.GetLife(), GameSharedPref.GetKame(), GameSharedPref.GetPower(), GameSharedPref.GetCoin() });
		Assert.Equal("50", shop.txtCoin.text);
		Shows(ShopItemType.Heart, "10000", 4);
		Shows(ShopItemType.Kame, "2200", 3);
		Shows(ShopItemType.Power, "2400", 3);
		var icon = Row(ShopItemType.Power).iconList[2].transform;
		// The newly bought third power icon starts at zero scale.
		At(Vector3.zero, icon.localScale);
		// The icon grows to the centre in 2 s, then flies to its slot in 0.5 s; the slot then scales in.
		Do("wait 1.98");
		// At 1.98 s the icon is still at the centre.
		At(Vector3.zero, shop.IconPower.localPosition);
		Do("wait 0.5");
		// By 2.48 s it has reached its slot's position.
		At(icon.parent.localPosition, shop.IconPower.localPosition);
		Do("wait 0.8");
		At(Vector3.one, icon.localScale);
	}

	[Fact]
	public void AtTheMaximumAWarningAndTooFewCoinsSlideTheInAppPanelIn()
	{
		Load(ShopScene.Name);
		GameSharedPref.SetLife(3);
		GameSharedPref.SetCoin(499);
		// Snapshot taken so the next check proves that the maximum warning sends no analytics
		// event.
		var report = Rooster.Singleton<GoogleAnalyticManager>.Instance.lastEvent;
		Do("buy heart", "inapp heart");
		Assert.Equal(Constants.SHOP_MAX_ITEM, Find<PopupConfirm>().txtMessage.text);
		Assert.Equal(report, Rooster.Singleton<GoogleAnalyticManager>.Instance.lastEvent);
		Do("yes", "buy kame", "yes", "wait 0.6");
		// Kame stays at 2 because its price at that step is 500, one more than the 499 coins held.
		Assert.Equal(new[] { 6, 2, 499 }, new[] { GameSharedPref.GetLife(), GameSharedPref.GetKame(), GameSharedPref.GetCoin() });
		Panels(-1500, 0);
	}

	[Fact]
	public void BuyingInAppGrantsOnlyWhenPaidAndThenRemovesAds()
	{
		Load(ShopScene.Name);
		var report = Rooster.Singleton<GoogleAnalyticManager>.Instance;
		var ads = Rooster.Singleton<AdmobManager>.Instance;
		var inApp = Rooster.Singleton<InAppManager>.Instance;
		Do("inapp heart");
		// The unpaid answer grants nothing and reports a failure event.
		Assert.Equal(3, GameSharedPref.GetLife());
		Assert.Equal(EventCategory.InAppFail + ": " + EncryptManager.decode("IRoUDiQbMhgCTykMRw4KHQ4EBAdMXkM=") + EncryptManager.decode("ChsIQ1lMSgk="), report.lastEvent);
		Assert.True(ads.bannerShown);
		// The row's last step, paid: the event names the SKU bought.
		GameSharedPref.SetLife(2);
		string log;
		try
		{
			inApp.answerPaid = true;
			log = Logged("inapp heart");
		}
		finally { inApp.answerPaid = false; }
		Assert.Equal(6, GameSharedPref.GetLife());
		Shows(ShopItemType.Heart, EncryptManager.decode(@"Lg4V"), 6);
		Assert.Contains("event " + EventCategory.InAppSuccess + ": " + EncryptManager.decode("IRoUDiQbMhgCTzwYTQEKCl1XHBkZRFlP") + EncryptManager.decode("ChsIQ1xHR1FLDg=="), log);
		Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));
		Assert.False(ads.bannerShown);
	}

	[Fact]
	public void PanelsSlideInAndOutAndBackLoadsTheMenu()
	{
		Load(ShopScene.Name);
		var shop = Find<ShopManager>();
		Do("more", "wait 0.5");
		// Mid-slide at 0.5 s the shop button is still hidden, and by 0.6 s it is back.
		Assert.False(shop.buttonShop.activeSelf);
		Do("wait 0.1");
		Assert.True(shop.buttonShop.activeSelf);
		Panels(-1500, 0);
		Do("less", "wait 0.6");
		// "less" reverses the slide and hides the button again.
		Panels(0, 1500);
		Assert.False(shop.buttonShop.activeSelf);
		Do("back");
		Assert.Equal(EncryptManager.decode("LgoDWz4WFgYX"), Application.loadedLevelName);
	}
}
