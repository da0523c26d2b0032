/*
 * Shop entry for heart, kame or power upgrades that shows how many the player owns and sells the
 * next one for coins or through an in-app purchase. The owned count is read from GameSharedPref on
 * every call, with power counted in steps of 20. That count is the index into ShopManager's price
 * and SKU tables, so each price is the cost of the next unit. Both purchase paths end in
 * CheckBuyItem, which grants the unit, refreshes the display and plays ShopManager's fly-in effect
 * on the newly filled icon slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Rooster;
public enum ShopItemType{
	Heart,
	Kame,
	Power
};
public class ShopItem : MonoBase
{
	public string title;
	public int coin;
	public float money;
	public string sku;
	
	public ShopItemType type;
	
	public List<GameObject> iconList;
	
	public UILabel txtTitle;
	public UILabel txtCoin;
	
	public GameObject maxSprite;
	
	private bool effectRun;
	
	// Use this for initialization
	void Start ()
	{
		// The coin label set here is overwritten by LoadIcon at the end of Start with the price
		// for the current count.
		txtTitle.text = title;
		txtCoin.text = coin.ToString();

		maxSprite.SetActive(false);
		LoadIcon();
	}
	
	public void OnClickBuyCoin()
	{
		if(IsMax())
		{
			PopupConfirm.Instance.Show(EncryptManager.decode(@"NA4fQAQbFA=="),Constants.SHOP_MAX_ITEM,()=>{return;});
			return;
		}
		// effectRun stays true from CheckBuyItem until the fly-in effect calls back, so coin
		// purchases are refused during the animation; OnClickBuyInApp does not check it.
		if(effectRun == false)
		{
			PopupConfirm.Instance.Show(EncryptManager.decode(@"IAADSAQHHg=="),Constants.SHOP_BUY_ITEM,()=>{
				// The price is read when Yes is pressed, not when the dialog opens; with too few
				// coins the player is sent to the in-app panel instead.
				int price = (int)GetCoin();
				if(price <= GameSharedPref.GetCoin())
				{
					GameSharedPref.SetCoin(-price);
					CheckBuyItem();
					
				}else{
					ShopManager.Instance.OnClickInApp();
				}
			});
		}
	}
    public void OnClickBuyInApp()
    {
        if (IsMax())
            return;
        // On success the unit is granted, then ads are removed and the banner hidden; either
        // outcome is reported to analytics with the SKU.
        Singleton<InAppManager>.Instance.PurchaseProduct(GetSku(), (shop) =>
        {
            if(shop.success)
            {
                Singleton<GoogleAnalyticManager>.Instance.ReportEvent(EventCategory.InAppSuccess, EncryptManager.decode("IRoUDiQbMhgCTzwYTQEKCl1XHBkZRFlP") + GetSku());
                CheckBuyItem();
                GameSharedPref.RemoveAds();
				Singleton<AdmobManager>.Instance.HideBanner();
            }else{
                Singleton<GoogleAnalyticManager>.Instance.ReportEvent(EventCategory.InAppFail, EncryptManager.decode("IRoUDiQbMhgCTykMRw4KHQ4EBAdMXkM=") + GetSku());
            } 
        });
    }
	public void CheckBuyItem()
	{
		if(type == ShopItemType.Heart)
		{
			GameSharedPref.SetLife(1);
			Singleton<GoogleAnalyticManager>.Instance.ReportEvent(EventCategory.BuyLife, EncryptManager.decode("IRoUDiEcFQ1SHBoOTQccCg5NTw==")+GameSharedPref.GetLife()+EncryptManager.decode("QxMRDi4aGgZSVU8=")+GameSharedPref.GetCoin());
		}else if(type == ShopItemType.Kame){
			GameSharedPref.SetKame(1);
			Singleton<GoogleAnalyticManager>.Instance.ReportEvent(EventCategory.BuyKame, EncryptManager.decode("IRoUDiYUHg1SHBoOTQccCg5NTw==")+GameSharedPref.GetKame()+EncryptManager.decode("QxMRDi4aGgZSVU8=")+GameSharedPref.GetCoin());
		}else if(type==ShopItemType.Power){
			GameSharedPref.SetPower(20);
			Singleton<GoogleAnalyticManager>.Instance.ReportEvent(EventCategory.BuyPower, EncryptManager.decode("IRoUDj0aBA0ATxwYTQEKCl1XVVI=")+GameSharedPref.GetPower()+EncryptManager.decode("QxMRDi4aGgZSVU8=")+GameSharedPref.GetCoin());
		}
		
		LoadIcon();
		
		ShopManager.Instance.UpdateCoin();
		effectRun = true;
		// The animated slot is the one just filled: after buying up to 3 lives it is iconList[2],
		// whose first child is shrunk to zero and grown back over 0.5 s once the effect calls
		// back.
		if(type == ShopItemType.Heart)
		{
			var icon = iconList[GameSharedPref.GetLife()-1].transform.parent;
			icon.GetChild(0).localScale = Vector3.zero;
			ShopManager.Instance.EffectHeart(icon,()=>{
				icon.GetChild(0).DOScale(1,0.5f);
				effectRun = false;
			});
		}else if(type == ShopItemType.Kame){
			var icon = iconList[GameSharedPref.GetKame()-1].transform.parent;
			icon.GetChild(0).localScale = Vector3.zero;
			ShopManager.Instance.EffectKame(icon,()=>{
				icon.GetChild(0).DOScale(1,0.5f);
				effectRun = false;
			});
		}else if(type == ShopItemType.Power){
			// Power is stored in steps of 20, so 60 power means slot 60/20-1 = 2.
			var icon = iconList[GameSharedPref.GetPower()/20-1].transform.parent;
			icon.GetChild(0).localScale = Vector3.zero;
			ShopManager.Instance.EffectPower(icon,()=>{
				icon.GetChild(0).DOScale(1,0.5f);
				effectRun = false;
			});
		}
	}
	public void LoadIcon()
	{
		int number = 0;
		if(type == ShopItemType.Heart)
		{
			number = GameSharedPref.GetLife();
			// The max sprite appears only at exactly 6, while any count of 6 or more replaces the
			// price with a fixed decoded label.
			if(number == 6)
			{
				maxSprite.SetActive(true);
			}
			if(number >= 6)
			{
				txtCoin.text = EncryptManager.decode(@"Lg4V");
			}else{
				txtCoin.text = ShopManager.Instance.GetBuyCoin(type,number).ToString();
			}
		}else if(type == ShopItemType.Kame){
			number = GameSharedPref.GetKame();
			if(number == 6)
			{
				maxSprite.SetActive(true);
			}if(number >= 6)
			{
				txtCoin.text = EncryptManager.decode(@"Lg4V");
			}else{
				txtCoin.text = ShopManager.Instance.GetBuyCoin(type,number).ToString();
			}
		}else if(type == ShopItemType.Power){
			number = GameSharedPref.GetPower()/20;
			if(number == 6)
			{
				maxSprite.SetActive(true);
			}
			if(number >= 6)
			{
				txtCoin.text = EncryptManager.decode(@"Lg4V");
			}else{
				txtCoin.text = ShopManager.Instance.GetBuyCoin(type,number).ToString();
			}
		}
		// The first number icons are shown and the rest hidden; for example, 2 kame shows icons 0
		// and 1.
		for(int i= 0;i<iconList.Count;i++)
		{
			if(i<number)
				iconList[i].SetActive(true);
			else{
				iconList[i].SetActive(false);
			}
		}
	}
	/// <summary>
	/// This method and GetCoin both use the owned count as the table index, so they describe the
	/// next unit; a type not listed gives an empty string or 0.
	/// </summary>
	public string GetSku()
	{
		
		int number = 0;
		if(type == ShopItemType.Heart)
		{
			number = GameSharedPref.GetLife();
			
			return ShopManager.Instance.GetSku(type,number);
		}else if(type == ShopItemType.Kame){
			number = GameSharedPref.GetKame();
			return ShopManager.Instance.GetSku(type,number);
		}else if(type == ShopItemType.Power){
			number = GameSharedPref.GetPower()/20;
			return ShopManager.Instance.GetSku(type,number);
		}
		return string.Empty ;
	}
	public float GetCoin()
	{
		int number = 0;
		if(type == ShopItemType.Heart)
		{
			number = GameSharedPref.GetLife();
			UnityEngine.Debug.Log(EncryptManager.decode(@"Kz9NFE0=")+ShopManager.Instance.GetBuyCoin(type,number));
			return ShopManager.Instance.GetBuyCoin(type,number);
		}else if(type == ShopItemType.Kame){
			number = GameSharedPref.GetKame();
			return ShopManager.Instance.GetBuyCoin(type,number);
		}else if(type == ShopItemType.Power){
			number = GameSharedPref.GetPower()/20;
			return ShopManager.Instance.GetBuyCoin(type,number);
		}
		return 0;
	}
	/// <summary>
	/// Reads the per-resource maximum flags from GameSharedPref.
	/// </summary>
	public bool IsMax()
	{
		if(type == ShopItemType.Heart)
        {
			if (GameSharedPref.IsMaxLife)
			{
				return true;
			}
				
		}else if(type == ShopItemType.Kame){
			if (GameSharedPref.IsMaxKame)
			{
				return true;
			}

		}else if(type == ShopItemType.Power){
			if (GameSharedPref.IsMaxPower)
			{
				return true;
			}
		}
		return false;
	}
}
