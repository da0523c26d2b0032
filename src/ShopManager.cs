/*
 * Shop scene controller: shows the coin balance, slides between the coin shop and the in-app
 * panel, and holds per-item price and SKU tables that ShopItem indexes by owned count. The Effect
 * methods fly a shared icon to the centre and into a shop slot, then call back so ShopItem can
 * reveal that slot.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Rooster;

public class ShopManager : SingletonGame<ShopManager> {
	
	public UILabel txtCoin;
	
	public Transform shop;
	public Transform shopInApp;
	
	public GameObject buttonShop;
	
	public AnimationCurve animCurve;
	
	public Transform IconHeart;
	public Transform IconKame;
	public Transform IconPower;
	
	/// <summary>
	/// Six entries each, indexed 0 to 5 by owned count; for example, a player with 3 kame pays
	/// coinKame[3] = 2200 coins for the fourth.
	/// </summary>
	float[] coinHeart = {0,0,1000,3000,10000,25000};
	float[] coinKame = {0,0,500,2200,9000,40000};
	float[] coinPower = {0,0,400,2400,12000,70000};
	
	float[] inAppsHeart = {0,0,0.99f,1.99f,5.99f,19.99f};
	float[] inAppsKame = {0,0,0.99f,2.99f,8.99f,26.99f};
	float[] inAppsPower = {0,0,0.99f,3.99f,15.99f,63.99f};
	/// <summary>
	/// SKU strings per owned count, returned by GetSku for ShopItem's in-app purchase.
	/// </summary>
	string[] skuinAppsHeart = {"","","",EncryptManager.decode("ChsIQ1lMSgk="),EncryptManager.decode("ChsIQ19BSlET"),EncryptManager.decode("ChsIQ1xHR1FLDg==")};
	string[] skuinAppsKame = {"","",EncryptManager.decode("ChsIQ11MSgk="),EncryptManager.decode("ChsIQ19MSgk="),EncryptManager.decode("ChsIQ1VMSgk="),EncryptManager.decode("ChsIQ19DSlET")};
	string[] skuinAppsPower = {"","",EncryptManager.decode("ChsIQ11MSgk="),EncryptManager.decode("ChsIQ15MSgk="),EncryptManager.decode("ChsIQ1xASlET"),EncryptManager.decode("ChsIQ1tGSlET")};
	// Use this for initialization
	void Start () {
		UpdateCoin();
		Singleton<AdmobManager>.Instance.ShowBanner();
		Singleton<GoogleAnalyticManager>.Instance.LogScreen(ScreenTrack.ShopScene.ToString());
	}
	public void UpdateCoin()
	{
		txtCoin.text = GameSharedPref.GetCoin().ToString();
		
	}

	public void OnClickBack()
	{
		SoundManager.Instance.PlaySound(EncryptManager.decode("ARoZWgIbLAseBgwG"));
		Application.LoadLevel(EncryptManager.decode("LgoDWz4WFgYX"));

	}
	public void OnClickBackShop()
	{
		SoundManager.Instance.PlaySound(EncryptManager.decode("ARoZWgIbLAseBgwG"));
		buttonShop.SetActive(false);
		// Both panels move 1500 units in 0.6 s along animCurve, pushing the in-app panel off to
		// the right and bringing the coin shop to the centre.
		shopInApp.DOLocalMoveX(1500,0.6f).SetEase(animCurve);
		shop.DOLocalMoveX(0,0.6f).SetEase(animCurve);
	}
	public void OnClickInApp()
	{
		SoundManager.Instance.PlaySound(EncryptManager.decode("ARoZWgIbLAseBgwG"));
		// The back button appears only once the in-app panel has finished sliding in, while the
		// coin shop slides off to the left.
		shopInApp.DOLocalMoveX(0,0.6f).SetEase(animCurve).OnComplete(()=>{
			buttonShop.SetActive(true);
		});
		shop.DOLocalMoveX(-1500,0.6f).SetEase(animCurve);
	}
	
	public float GetBuyCoin(ShopItemType type,int index)
	{
		if(type == ShopItemType.Heart)
			return coinHeart[index];
		else if(type == ShopItemType.Kame)
			return  coinKame[index];
		else if(type == ShopItemType.Power)
			return coinPower[index];
		return 0;
	}
	public float GetBuyInApp(ShopItemType type,int index)
	{
		if(type == ShopItemType.Heart)
			return inAppsHeart[index];
		else if(type == ShopItemType.Kame)
			return  inAppsKame[index];
		else if(type == ShopItemType.Power)
			return inAppsPower[index];
		return 0;
	}
	public string GetSku(ShopItemType type,int index)
	{
		if(type == ShopItemType.Heart)
			return skuinAppsHeart[index];
		else if(type == ShopItemType.Kame)
			return  skuinAppsKame[index];
		else if(type == ShopItemType.Power)
			return skuinAppsPower[index];	
		
		return string.Empty;
	}
	/// <summary>
	/// The icon grows to scale 100 over 2 s while moving to local zero. The scale tween to 20 is
	/// delayed 2 s so it runs over the same 0.5 s as the move to the slot's local position.
	/// </summary>
	public void EffectHeart(Transform icon ,Action callback)
	{
		Sequence seq = DOTween.Sequence();
		IconHeart.DOScale(100,2);
		IconHeart.DOScale(20,0.5f).SetDelay(2f);
		
		seq.Append(IconHeart.DOLocalMove(Vector3.zero,2))
			.Append(IconHeart.DOLocalMove(icon.localPosition,0.5f).OnComplete(()=>{
				// On arrival the icon jumps back to (-622,-597), and the callback fires 0.2 s
				// later, about 2.7 s after the call; its scale stays at 20.
				IconHeart.localPosition = new Vector3(-622,-597);
				DOTween.Sequence().AppendInterval(0.2f).AppendCallback(()=>{
					if(callback!=null)
					{
						callback();
					}
				});
			}));
	}

	/// <summary>
	/// Same flight as EffectHeart, using the kame icon.
	/// </summary>
	public void EffectKame(Transform icon ,Action callback)
	{
		Sequence seq = DOTween.Sequence();
		IconKame.DOScale(100,2);
		IconKame.DOScale(20,0.5f).SetDelay(2f);
		
		seq.Append(IconKame.DOLocalMove(Vector3.zero,2))
			.Append(IconKame.DOLocalMove(icon.localPosition,0.5f).OnComplete(()=>{
				IconKame.localPosition = new Vector3(-622,-597);
				DOTween.Sequence().AppendInterval(0.2f).AppendCallback(()=>{
					if(callback!=null)
					{
						callback();
					}
				});
			}));
	}
	/// <summary>
	/// Same flight as EffectHeart, using the power icon.
	/// </summary>
	public void EffectPower(Transform icon ,Action callback)
	{
		Sequence seq = DOTween.Sequence();
		IconPower.DOScale(100,2);
		IconPower.DOScale(20,0.5f).SetDelay(2f);
		
		seq.Append(IconPower.DOLocalMove(Vector3.zero,2))
			.Append(IconPower.DOLocalMove(icon.localPosition,0.5f).OnComplete(()=>{
				IconPower.localPosition = new Vector3(-622,-597);
				DOTween.Sequence().AppendInterval(0.2f).AppendCallback(()=>{
					if(callback!=null)
					{
						callback();
					}
				});
			}));
	}
}
