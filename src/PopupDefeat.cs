using UnityEngine;
using Rooster;

public class PopupDefeat : SingletonGame<PopupDefeat> {
	public UILabel txtCoin;
	public Transform panelButton;
	public UIGrid gridButton;

	/// <summary>
	/// Stops music, hides the joystick, shows coins collected this run and reports the failure with
	/// level, time, lives, Kame and power.
	/// </summary>
	public void Show()
    {
        SoundManager.Instance.StopAllMusic();
        SoundManager.Instance.PlaySound(EncryptManager.decode("BwoLSwwB"));
		SingletonGame<ControllerManager>.Instance.HideJoyStick();
		txtCoin.text = SingletonGame<ControllerManager>.Instance.totalCoinEat+"";
		Rooster.Singleton<GoogleAnalyticManager>.Instance.ReportEvent(EventCategory.LevelFail, EncryptManager.decode("LwobSwFVNQkbAwoJDlhP")+GameSharedPref.GetCurrentWorld()  + "-" + GameSharedPref.GetCurrentLevel() +EncryptManager.decode("QxMRDi4aGgZSKg4ZDlhP")+SingletonGame<ControllerManager>.Instance.totalCoinEat+
					EncryptManager.decode("QxMRDjkcHg1SVU8=")+Utils.ConvertSecondToTimer(SingletonGame<LevelManager>.Instance.GetTimeRemaining())+EncryptManager.decode("QxMRDiEcFQ1SVU8=")+GameSharedPref.GetLife()+EncryptManager.decode("QxMRDiYUHg1SVU8=")+GameSharedPref.GetKame()+EncryptManager.decode("QxMRDj0aBA0AT1VN")+GameSharedPref.GetPower());
                    
        
		
	}
	
	public void OnClickHome()
	{
		Rooster.Singleton<AdmobManager>.Instance.ShowInterstitial();
		Rooster.SoundManager.Instance.PlaySound(EncryptManager.decode("ARoZWgIbLAseBgwG"));
		Application.LoadLevel(EncryptManager.decode("LgoDWz4WFgYX"));
	}
	public void OnClickMap()
	{
		Rooster.SoundManager.Instance.PlaySound(EncryptManager.decode("ARoZWgIbLAseBgwG"));
		Rooster.Singleton<AdmobManager>.Instance.ShowInterstitial();
		Application.LoadLevel(EncryptManager.decode("Lg4dfQ4QHQ0="));
	}
	public void OnClickReplay()
	{
		Rooster.SoundManager.Instance.PlaySound(EncryptManager.decode("ARoZWgIbLAseBgwG"));
		Rooster.Singleton<AdmobManager>.Instance.ShowInterstitial();
		Rooster.Singleton<GoogleAnalyticManager>.Instance.ReportEvent(EventCategory.ClickReplayGameDefeat, EncryptManager.decode("LwobSwFVSUg=")+SingletonGame<GameManager>.Instance.level);
		Application.LoadLevel(EncryptManager.decode("Lg4EQCoUHg0hDAoDSw=="));
	}
	
	public void OnClickShop()
	{
		Rooster.SoundManager.Instance.PlaySound(EncryptManager.decode("ARoZWgIbLAseBgwG"));
		Rooster.Singleton<GoogleAnalyticManager>.Instance.ReportEvent(EventCategory.ClickRelifeInDefeatScreen, EncryptManager.decode("LwobSwFVSUg=")+SingletonGame<GameManager>.Instance.level);
        // checkRelife allows only one video revive; a second attempt shows a message instead.
        if (SingletonGame<GameManager>.Instance.checkRelife == true)
        {
            SingletonGame<PopupConfirm>.Instance.Show(EncryptManager.decode(@"NA4fXAQbFA=="), EncryptManager.decode(@"MAAfXBRUUzEdGk8OTwxPFkAbFlIeARUGG0tNGh0LF08fCFxCGwxcGQ=="), null);
        }
        else if (Rooster.Singleton<AdmobManager>.Instance.CheckVideo())
        {
            // The flag is set before the video plays, so the revive counts as used even if the
            // video is skipped.
            SingletonGame<GameManager>.Instance.checkRelife = true;
            Rooster.Singleton<AdmobManager>.Instance.ShowVideo();
            // The player is respawned at once, not after the video finishes.
            gameObject.SetActive(false);
            transform.parent.gameObject.SetActive(false);
            // A new player is spawned at the begin point and becomes the target of the camera and
            // controller.
            Songoku som = PoolUtils.Spawn<Songoku>(EncryptManager.decode(@"MAADSQIeBjgeDhYIXA=="), BeginPoint.Instance.newPosition(), Quaternion.identity);
            SingletonGame<SmoothFollow>.Instance.SetTarget(som.transform);
            SingletonGame<SmoothFollow>.Instance.ActiveCamera();
            SingletonGame<ControllerManager>.Instance.SetController(som);
            SingletonGame<ControllerManager>.Instance.Relife();
            SingletonGame<ControllerManager>.Instance.ResetLife();
        }
        else
        {
            SingletonGame<PopupConfirm>.Instance.Show(EncryptManager.decode(@"NA4fXAQbFA=="), EncryptManager.decode(@"MAAfXBRUUysTAUgZDhYAWVwSGRsaAUMOGQ4ZHRobUhsGAEs="), null);
        }
		
	}
}
