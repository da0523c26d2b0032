// Stand-in for the AdMob ads service: logs what it would show; a rewarded video is always ready.
using UnityEngine;

public class AdmobManager : MonoBehaviour
{
	public bool bannerShown;

	public void ShowBanner() { bannerShown = true; Debug.Log("Admob: show banner"); }
	public void HideBanner() { bannerShown = false; Debug.Log("Admob: hide banner"); }
	public void ShowInterstitial() { Debug.Log("Admob: show interstitial"); }
	public void ShowVideo() { Debug.Log("Admob: show rewarded video"); }
	public bool CheckVideo() { return true; }
}
