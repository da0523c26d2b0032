using UnityEngine;
using DG.Tweening;
using Rooster;

/// <summary>
/// Holds the popups by reference, since inactive objects can't be found.
/// </summary>
public class UIMainManager : SingletonGame<UIMainManager> {
	public PopupDefeat popupDefeat;
	public GameObject popupVictory;
	public PopupFinishBoss popupFinishBoss;
	public GameObject block;

	public void ShowPopupDefeat()
	{
		popupDefeat.transform.parent.gameObject.SetActive(true);
		popupDefeat.gameObject.SetActive(true);
		popupDefeat.Show();
	}

	public void ShowPopupVictory()
	{
		popupVictory.SetActive(true);
	}

	public void ShowPopupFinishBoss(int stars)
	{
		popupFinishBoss.gameObject.SetActive(true);
		popupFinishBoss.Show(stars);
	}

	// Blocks input for one second.
	public void ShowBlock()
	{
		block.SetActive(true);
		DOTween.Sequence().AppendInterval(1f).AppendCallback(()=>{
			block.SetActive(false);
		});
	}
}
