/*
 * Defeat popup: Show stops the music, hides the joystick, displays the coins collected this run
 * and sends a level-fail analytics event. The Home, Map and Replay buttons leave the level by
 * loading a scene. OnClickShop can instead revive the player in place after a rewarded video, but
 * only while GameManager.checkRelife is false.
 */
using UnityEngine;
using Rooster;

public class PopupDefeat : SingletonGame<PopupDefeat> {
	public UILabel txtCoin;
	public Transform panelButton;
	public UIGrid gridButton;

	public void Show()
    {
        SoundManager.Instance.StopAllMusic();
        SoundManager.Instance.PlaySound(EncryptManager.decode("BwoLSwwB"));
		ControllerManager.Instance.HideJoyStick();
		txtCoin.text = ControllerManager.Instance.totalCoinEat+"";
		// The event text joins world and level as "world-level", then the coins eaten, the
		// remaining time formatted by Utils.ConvertSecondToTimer, and the current life, kame and
		// power values, each after its own decoded label.
		Singleton<GoogleAnalyticManager>.Instance.ReportEvent(EventCategory.LevelFail, EncryptManager.decode("LwobSwFVNQkbAwoJDlhP")+GameSharedPref.GetCurrentWorld()  + "-" + GameSharedPref.GetCurrentLevel() +EncryptManager.decode("QxMRDi4aGgZSKg4ZDlhP")+ControllerManager.Instance.totalCoinEat+
					EncryptManager.decode("QxMRDjkcHg1SVU8=")+Utils.ConvertSecondToTimer(LevelManager.Instance.GetTimeRemaining())+EncryptManager.decode("QxMRDiEcFQ1SVU8=")+GameSharedPref.GetLife()+EncryptManager.decode("QxMRDiYUHg1SVU8=")+GameSharedPref.GetKame()+EncryptManager.decode("QxMRDj0aBA0AT1VN")+GameSharedPref.GetPower());
                    
        
		
	}
	
	public void OnClickHome()
	{
		// Each exit button requests an interstitial ad before Application.LoadLevel swaps the
		// scene; Replay also reports the current level to analytics.
		Singleton<AdmobManager>.Instance.ShowInterstitial();
		SoundManager.Instance.PlaySound(EncryptManager.decode("ARoZWgIbLAseBgwG"));
		Application.LoadLevel(EncryptManager.decode("LgoDWz4WFgYX"));
	}
	public void OnClickMap()
	{
		SoundManager.Instance.PlaySound(EncryptManager.decode("ARoZWgIbLAseBgwG"));
		Singleton<AdmobManager>.Instance.ShowInterstitial();
		Application.LoadLevel(EncryptManager.decode("Lg4dfQ4QHQ0="));
	}
	public void OnClickReplay()
	{
		SoundManager.Instance.PlaySound(EncryptManager.decode("ARoZWgIbLAseBgwG"));
		Singleton<AdmobManager>.Instance.ShowInterstitial();
		Singleton<GoogleAnalyticManager>.Instance.ReportEvent(EventCategory.ClickReplayGameDefeat, EncryptManager.decode("LwobSwFVSUg=")+GameManager.Instance.level);
		Application.LoadLevel(EncryptManager.decode("Lg4EQCoUHg0hDAoDSw=="));
	}
	
	public void OnClickShop()
	{
		SoundManager.Instance.PlaySound(EncryptManager.decode("ARoZWgIbLAseBgwG"));
		Singleton<GoogleAnalyticManager>.Instance.ReportEvent(EventCategory.ClickRelifeInDefeatScreen, EncryptManager.decode("LwobSwFVSUg=")+GameManager.Instance.level);
        // checkRelife is set before the video plays, so a second press in the same game takes this
        // branch and only shows a notice popup with no yes action.
        if (GameManager.Instance.checkRelife == true)
        {
            PopupConfirm.Instance.Show(EncryptManager.decode(@"NA4fXAQbFA=="), EncryptManager.decode(@"MAAfXBRUUzEdGk8OTwxPFkAbFlIeARUGG0tNGh0LF08fCFxCGwxcGQ=="), null);
        }
        else if (Singleton<AdmobManager>.Instance.CheckVideo())
        {
            // Revival hides this popup and its parent, spawns a new Songoku from the pool at
            // BeginPoint.newPosition(), points the follow camera at it, hands it to
            // ControllerManager and restores life, right after ShowVideo is called.
            GameManager.Instance.checkRelife = true;
            Singleton<AdmobManager>.Instance.ShowVideo();
            gameObject.SetActive(false);
            transform.parent.gameObject.SetActive(false);
            Songoku songoku = PoolUtils.Spawn<Songoku>(EncryptManager.decode(@"MAADSQIeBjgeDhYIXA=="), BeginPoint.Instance.newPosition(), Quaternion.identity);
            SmoothFollow.Instance.SetTarget(songoku.transform);
            SmoothFollow.Instance.ActiveCamera();
            ControllerManager.Instance.SetController(songoku);
            ControllerManager.Instance.Relife();
            ControllerManager.Instance.ResetLife();
        }
        else
        {
            // No video is available, so only a notice popup is shown and nothing else changes.
            PopupConfirm.Instance.Show(EncryptManager.decode(@"NA4fXAQbFA=="), EncryptManager.decode(@"MAAfXBRUUysTAUgZDhYAWVwSGRsaAUMOGQ4ZHRobUhsGAEs="), null);
        }
		
	}
}
