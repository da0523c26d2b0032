/*
 * Shows a clipped HP bar for half a second, after which a tween hides it.
 */
using UnityEngine;
using DG.Tweening;
using Rooster;

public class EnemyHPBar : MonoBehaviour {
	public GameObject barMain;
	public tk2dClippedSprite barChild;
	
	private Rect rect;
	
	void Start()
	{
		rect = new Rect(0, 0, 1, 1);
	}

	/// <summary>
	/// The width is set only when the bar was hidden, so calls made during the half second change
	/// nothing. For example, hp 30 of 120 clips the bar to a width of 0.25.
	/// </summary>
	public void Show(float hp, float maxHP)
	{
		if(!barMain.activeSelf)
		{
			barMain.SetActive(true);
			DOTween.Sequence().AppendInterval(0.5f).AppendCallback(()=>{
				Hide();
			});

			rect.width = hp/maxHP;
			barChild.ClipRect = rect;
		}
	}
	
	public void Hide()
	{
		barMain.SetActive(false);
	}
}
