/*
 * Boss-reward popup: Show lights the earned stars and stores their count. After a delay the
 * receive button slides to y -293, and OnClickRecieve, which is ignored until then, closes the
 * popup and opens the victory popup.
 */
using Rooster;
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;

public class PopupFinishBoss : SingletonGame<PopupFinishBoss> {

	public Transform buttonTouch;
	public GameObject lightS;
	public GameObject mainFull;

	public List<GameObject> stars;

	bool isClick;

	public void Show(int starNumber){
		// For starNumber 3, stars 0 and 1 lose their tweens and are set fully opaque, while star 2
		// keeps its tweens and animates in.
		for(int i=1;i<=starNumber;i++){
			if(i == starNumber){
				stars[i-1].SetActive(true);
			}else if(i<starNumber){
				stars[i-1].SetActive(true);
				Destroy(stars[i-1].GetComponent<TweenAlpha>());
				Destroy(stars[i-1].GetComponent<TweenScale>());
				Color colorA = stars[i-1].GetComponent<UIWidget>().color;
				stars[i-1].GetComponent<UIWidget>().color = new Color(colorA.r,colorA.g,colorA.b,1);
			}
		}

		GameSharedPref.SetRecieveKillBoss(starNumber);

		// With five stars the button reveal waits for ShowMainFull, which also hides the light.
		if(starNumber<5){
			DOTween.Sequence().AppendInterval (3.0f).AppendCallback (delegate {
				buttonTouch.DOLocalMoveY(-293,0.5f);
				isClick = true;
			});
		}
	}

	public void ShowLight(){
		lightS.SetActive (true);
	}

	public void ShowMainFull(){
		mainFull.SetActive (true);

		DOTween.Sequence().AppendInterval(2.0f).AppendCallback (delegate {
			buttonTouch.DOLocalMoveY(-293,0.5f);
			lightS.SetActive(false);
			isClick = true;
		});
	}

	public void OnClickRecieve(){
		if (isClick == false)
			return;

		gameObject.SetActive (false);
		UIMainManager.Instance.ShowPopupVictory ();
	}
}
