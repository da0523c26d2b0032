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

		// The fade stays on for the position tween's duration so it covers the closing animation.
		DOTween.Sequence().AppendInterval(tweenPosition.duration).AppendCallback(()=>{
			fade.SetActive(false);
		});

	}
	public void OnClickYes()
	{
		Rooster.SoundManager.Instance.PlaySound(EncryptManager.decode("ARoZWgIbLAseBgwG"));
        if(OnYesActionP != null)
        {
            // The action runs before Hide, so it may reopen the dialog with new callbacks.
            OnYesActionP();
        }
        
		Hide();
	}
	
	public void OnClickNo()
	{
		Rooster.SoundManager.Instance.PlaySound(EncryptManager.decode("ARoZWgIbLAseBgwG"));
        if(OnNoActionP != null)
        {
            OnNoActionP();
        }
		Hide();
	}

	/// <summary>
	/// Closing counts as No.
	/// </summary>
	public void OnClickExit(){
		if(OnNoActionP != null)
		{
			OnNoActionP();
		}
		Hide();
	}
}
