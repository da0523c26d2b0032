using UnityEngine;
using DG.Tweening;
using Rooster;
using System;

/// <summary>
/// Single shared confirm dialog; each Show replaces the stored callbacks of the previous one.
/// </summary>
public class PopupConfirm : SingletonGame<PopupConfirm> {
	
	public UILabel txtTitle;
	public UILabel txtMessage;
	
	public GameObject panelPopup;
	
	public GameObject fade;
	
	Action OnYesActionP;
	Action OnNoActionP;
	bool isShow;
	
	public TweenPosition tweenPosition;
	public TweenAlpha tweenAlpha;

	// Use this for initialization
	void Start () {
		fade.SetActive(false);
	}
	
	public void Show(string title,string message,Action OnYesAction)
	{
		Show(title, message, OnYesAction,null);
	}

	public void Show(string title,string message,Action OnYesAction,Action OnNoAction)
	{
		fade.SetActive(true);
		isShow = true;
		txtTitle.text = title;
		txtMessage.text = message;

		// A null Yes or No action is allowed; clicks then only close the dialog.
		OnYesActionP = OnYesAction;
		OnNoActionP = OnNoAction;
		
		tweenPosition.Play(true);
		tweenAlpha.Play(true);
	}
	
	public void Hide()
	{
		tweenAlpha.PlayReverse();
		tweenPosition.PlayReverse();
		isShow = false;

		// The fade stays on for the position tween's duration so it covers the closing animation,
		// and stays on if the dialog is shown again meanwhile.
		DOTween.Sequence().AppendInterval(tweenPosition.duration).AppendCallback(()=>{
			if(!isShow)
				fade.SetActive(false);
		});

	}
	public void OnClickYes()
	{
		SoundManager.Instance.PlaySound(EncryptManager.decode("ARoZWgIbLAseBgwG"));
		Hide();
        if(OnYesActionP != null)
        {
            // The action runs after Hide, so it may reopen the dialog with new callbacks.
            OnYesActionP();
        }
	}
	
	public void OnClickNo()
	{
		SoundManager.Instance.PlaySound(EncryptManager.decode("ARoZWgIbLAseBgwG"));
		Hide();
        if(OnNoActionP != null)
        {
            OnNoActionP();
        }
	}

	/// <summary>
	/// Closing counts as No.
	/// </summary>
	public void OnClickExit(){
		Hide();
		if(OnNoActionP != null)
		{
			OnNoActionP();
		}
	}
}
