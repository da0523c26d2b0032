/*
 * Binds the on-screen tk2d buttons and the ETC left/right buttons to the player character, and
 * keeps the level HUD up to date: life icons, beam count, coin text and a countdown timer.
 * SetController must run before any input arrives, because every handler calls into songoku and
 * songokuController directly. Start wires the events, loads life and beam from GameSharedPref,
 * turns on the background set for the current world and starts a coroutine by a name that
 * EncryptManager.decode returns. EndLevel stops that coroutine by the same name and hides the
 * joystick, and Relife shows the joystick and starts the coroutine again. GameOver and Win both
 * run EndLevel before opening their popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Rooster;
using System;
using DG.Tweening;

public class ControllerManager : SingletonGame<ControllerManager> {

	[HideInInspector]
	public SongokuController2D songokuController;
	[HideInInspector]
	public Songoku songoku;
	public tk2dButton buttonLeft;
	public tk2dButton buttonRight;
	public tk2dButton buttonRight1;
	public tk2dButton buttonJump;
	public tk2dButton buttonFire;
	public tk2dButton buttonFighting;
	public List<LifeAndPowerIcon> lifeList;
	public tk2dTextMesh bean;

	public tk2dTextMesh txtCoin;
	public tk2dTextMesh txtTimer;
	public Transform panelCoin;
	/// <summary>
	/// Set to true by StartLevel when the level time runs out.
	/// </summary>
	public bool gameOver{ get; set;}
	/// <summary>
	/// Stays the zero vector until SetCurrentCheckPoint is called, and GoToCheckPoint uses whatever
	/// value it holds.
	/// </summary>
	private Vector3 currentCheckPoint;
	/// <summary>
	/// The fire button's layout position. The button is moved to posFire * 10 whenever it should be
	/// hidden and back to posFire when it should be shown.
	/// </summary>
	private Vector3 posFire;

	[Header("Hướng dẫn nút bấm")]
	public GameObject tutorial;
	public tk2dButton buttonSkip;

	// Use this for initialization
	void Start () {
		// This must be read before LoadLifeAndBeam moves the button, or the hidden position would
		// be stored as the normal one.
		posFire = buttonFire.transform.localPosition;

		buttonFire.ButtonDownEvent += OnClickShootDown;
		buttonFire.ButtonUpEvent += OnClickShootUp;
		buttonJump.ButtonDownEvent += OnClickJumpDown;
		buttonJump.ButtonUpEvent += OnClickJumpUp;
		buttonFighting.ButtonDownEvent += OnClickFightingDown;
		buttonFighting.ButtonUpEvent += OnClickFightingUp;

		// These sprites are cached here because every move handler swaps their images.
		btnLeftSprite = buttonLeft.GetComponent<tk2dSprite>();
		btnRightSprite = buttonRight.GetComponent<tk2dSprite>();
		ShowCoin();
		ShowPower();
		UpdateTimer();
		LoadLifeAndBeam();

		etcLeft.onDown.AddListener(SongokuMoveLeft);
		etcRight.onDown.AddListener(SongokuMoveRight);

		etcLeft.onUp.AddListener(SongokuMoveLeftUp);
		etcRight.onUp.AddListener(SongokuMoveRightUp);

		// In test mode the world-3 backgrounds are shown whatever the saved world is. Outside test
		// mode, worlds 1 to 5 each pick their own set, and any other value shows no background.
		if(GameManager.Instance.test)
		{
			foreach(GameObject obj in bg3s)
			{
				obj.SetActive(true);
			}
		}
		else
		{
			//BG
			if(GameSharedPref.GetCurrentWorld() == 1)
			{
				foreach(GameObject obj in bg1s)
				{
					obj.SetActive(true);
				}
			}
			else if(GameSharedPref.GetCurrentWorld() == 2)
			{
				foreach(GameObject obj in bg2s)
				{
					obj.SetActive(true);
				}
			}
			else if(GameSharedPref.GetCurrentWorld() == 3)
			{
				foreach(GameObject obj in bg3s)
				{
					obj.SetActive(true);
				}
			}
			else if(GameSharedPref.GetCurrentWorld() == 4)
			{
				foreach(GameObject obj in bg4s)
				{
					obj.SetActive(true);
				}
			}
			else if(GameSharedPref.GetCurrentWorld() == 5)
			{
				foreach(GameObject obj in bg5s)
				{
					obj.SetActive(true);
				}
			}
		}

		// Builds a "world-level" key (world 1, level 2 gives "1-2") and compares it with a decoded
		// value. On a match the fire button goes back to posFire, which undoes the hiding that
		// LoadLifeAndBeam did earlier in Start.
		if( GameSharedPref.GetCurrentWorld() + "-" + GameSharedPref.GetCurrentLevel() == EncryptManager.decode("UkJc"))
		{
			tutorial.SetActive(true);
			buttonSkip.ButtonDownEvent += OnClickSkipTutorial;
			buttonFire.transform.localPosition = posFire;
		}
		else
		{
			tutorial.SetActive(false);
		}
	}

	void OnClickSkipTutorial(tk2dButton source)
	{
		SoundManager.Instance.PlaySound(EncryptManager.decode("ARoZWgIbLAseBgwG"));

		// After a 0.016 second delay the fire button returns to its hidden position and the
		// tutorial object is destroyed.
		DOTween.Sequence().AppendInterval(0.016f).AppendCallback(()=>{
			buttonFire.transform.localPosition = posFire * 10;

			Destroy(tutorial);
		});
	}
	

	// Songoku move position
	void SongokuRelease()
	{
		if(songoku.isSaiyan)
			return;
		
		songokuController.MoveLeftUp();
		songokuController.MoveRightUp();
		btnLeftSprite.SetSprite(EncryptManager.decode("DwoLWjIXBhwGAAE="));
		btnRightSprite.SetSprite(EncryptManager.decode("EQYKRhkqER0GGwAD"));
	}

	// Songoku move position
	void SongokuMoveRightUp()
	{
		songokuController.MoveRightUp();
		btnRightSprite.SetSprite(EncryptManager.decode("EQYKRhkqER0GGwAD"));
	}
	// Songoku move position
	void SongokuMoveLeftUp()
	{
		songokuController.MoveLeftUp();
		btnLeftSprite.SetSprite(EncryptManager.decode("DwoLWjIXBhwGAAE="));
	}
	// Songoku move position
	void SongokuMoveRight()
	{
		if(songoku.isSaiyan)
			return;
		
		songokuController.MoveRight();
		btnLeftSprite.SetSprite(EncryptManager.decode("DwoLWjIXBhwGAAE="));
		btnRightSprite.SetSprite(EncryptManager.decode("EQYKRhkqER0GGwADcQMMDUcBCg=="));
	}
	// Songoku move position
	void SongokuMoveLeft()
	{
		if(songoku.isSaiyan)
			return;
		
		songokuController.MoveLeft();
		btnLeftSprite.SetSprite(EncryptManager.decode("DwoLWjIXBhwGAAEyTwEbEFgS"));
		btnRightSprite.SetSprite(EncryptManager.decode("EQYKRhkqER0GGwAD"));
	}

	public void ShowJoyStick()
	{
		etcLeft.gameObject.SetActive(true);
		etcRight.gameObject.SetActive(true);
	}

	public void HideJoyStick()
	{
		etcLeft.gameObject.SetActive(false);
		etcRight.gameObject.SetActive(false);
	}

	// Songoku move position
	public void OnClickMoveLeftDown(tk2dButton source)
    {
		if(songoku.isSaiyan)
			return;
		
		songokuController.MoveLeft();
		btnLeftSprite.SetSprite(EncryptManager.decode("DwoLWjIXBhwGAAEyTwEbEFgS"));
		btnRightSprite.SetSprite(EncryptManager.decode("EQYKRhkqER0GGwAD"));
	}

	// Songoku move position
	public void OnClickMoveLeftUp (tk2dButton source)
    {
		if(songoku.isSaiyan)
			return;
		
		songokuController.MoveLeftUp();
		btnLeftSprite.SetSprite(EncryptManager.decode("DwoLWjIXBhwGAAE="));
	}


	// Songoku move position
	public void OnClickMoveRightDown(tk2dButton source)
    {
		if(songoku.isSaiyan)
			return;
		
		songokuController.MoveRight();
		btnLeftSprite.SetSprite(EncryptManager.decode("DwoLWjIXBhwGAAE="));
		btnRightSprite.SetSprite(EncryptManager.decode("EQYKRhkqER0GGwADcQMMDUcBCg=="));
	}
	// Songoku move position
	public void OnClickMoveRightUp (tk2dButton source)
    {
		if(songoku.isSaiyan)
			return;
		
		songokuController.MoveRightUp();
		btnRightSprite.SetSprite(EncryptManager.decode("EQYKRhkqER0GGwAD"));
	}


	// Songoku Shoot
	public void OnClickShootDown(tk2dButton source)
	{
		if(songoku.isSaiyan)
			return;
		
		songoku.Fire();
	}

	public void OnClickShootUp(tk2dButton source)
	{
		if(songoku.isSaiyan)
			return;
		
		songoku.StopFire();
	}

	// Songoku Jump
	void OnClickJumpDown(tk2dButton source)
	{
		if(songoku.isSaiyan)
			return;
		
		songokuController.Jump();
	}
	void OnClickJumpUp(tk2dButton source)
	{
		if(songoku.isSaiyan)
			return;
		
		songokuController.JumpUp();
	}

	// Songoku Fighting
	void OnClickFightingDown(tk2dButton source)
	{
		if(songoku.isSaiyan)
			return;
		
		songoku.Fighting();
	}

	void OnClickFightingUp(tk2dButton source)
	{
	}

	// =============== Helper============
	public static Songoku GetSongoku()
	{
		return Instance.songoku;
	}

	public void SetCurrentCheckPoint(Vector3 checkPoint)
	{
		currentCheckPoint = checkPoint;
	}

	public void GoToCheckPoint()
	{
		songoku.transform.position = currentCheckPoint;
	}

	/// <summary>
	/// Takes the controller from the same GameObject as the character. Both fields are read by
	/// every input handler.
	/// </summary>
	public void SetController(Songoku songoku)
	{
		this.songokuController = songoku.GetComponent<SongokuController2D>();
		this.songoku = songoku;
	}

	/// <summary>
	/// numberLife is how many life icons are shown, and totalLife is how many of those are filled.
	/// </summary>
	[HideInInspector]
	public int numberLife;
	[HideInInspector]
	public int numberKame;

	[HideInInspector]
	public int totalLife;
	[HideInInspector]
	public int totalKame;


	[HideInInspector]
	public int totalCoinEat;
	public GameObject[] bg1s;
	public GameObject[] bg2s;
	public GameObject[] bg3s;
	public GameObject[] bg4s;
	public GameObject[] bg5s;

	public ETCButton etcLeft;
	public ETCButton etcRight;
	private tk2dSprite btnLeftSprite;
	private tk2dSprite btnRightSprite;

	/// <summary>
	/// totalKame starts at 0 each time this runs, so the fire button begins hidden until UpdateBeam
	/// raises the count.
	/// </summary>
	private void LoadLifeAndBeam()
	{
		numberLife = GameSharedPref.GetLife();
		numberKame = GameSharedPref.GetKame();
		totalLife = numberLife;
		totalKame = 0;

		buttonFire.transform.localPosition = posFire * 10;

		ShowLife();
		ShowBeam();
	}

	/// <summary>
	/// Makes three passes: it hides and empties every icon, shows the first numberLife icons, then
	/// fills the first totalLife icons. For example, with 5 icons, numberLife 3 and totalLife 2,
	/// icons 0 to 2 are shown and icons 0 and 1 are filled. Both counts must not be greater than
	/// lifeList.Count.
	/// </summary>
	private void ShowLife()
	{
		for (int i = 0; i < lifeList.Count; i++) {
			lifeList[i].gameObject.SetActive(false);
			lifeList[i].DeactiveChild();
		}

		for (int i = 0; i < numberLife; i++) {
			lifeList[i].gameObject.SetActive(true);
		}

		for (int i = 0; i < totalLife; i++) {
			lifeList[i].ActiveChild();
		}
	}

	private void ShowBeam()
	{
		bean.text = totalKame+string.Empty;
	}

	public void ResetLife()
	{
		totalLife = 1;
		ShowLife();
	}

	/// <summary>
	/// Death is called when the total drops to 0 or below, and the total is then capped at the
	/// saved maximum. With total 2 and a maximum of 3, +3 gives 5 and is capped to 3, while -2
	/// gives 0 and calls Death. The callback runs after the icons are redrawn.
	/// </summary>
	public void UpdateLife(int life, Action callback)
	{
		
		totalLife += life;
		if(totalLife <= 0)
		{
			songoku.Death();
		}

		if(totalLife > GameSharedPref.GetLife())
			totalLife = GameSharedPref.GetLife();
		
		ShowLife();

		if(callback != null)
			callback();
	}

	/// <summary>
	/// The fire button is shown only while the beam count is positive. For example, a count of 1
	/// followed by UpdateBeam(-1) gives 0 and hides the button again.
	/// </summary>
	public void UpdateBeam(int beam, Action callback)
	{
		totalKame += beam;

		if(totalKame <= 0)
		{
			buttonFire.transform.localPosition = posFire * 10;
		}
		else
		{
			buttonFire.transform.localPosition = posFire;
		}

		ShowBeam();

		if(callback != null)
			callback();
	}

	/// <summary>
	/// totalCoinEat counts only the coins picked up in this level. The text shows the stored value
	/// read back from GameSharedPref after the change.
	/// </summary>
	public void UpdateCoin(int coin)
	{
		totalCoinEat += coin;
		GameSharedPref.SetCoin(coin);
		txtCoin.text = GameSharedPref.GetCoin()+string.Empty;
	}

	public void ShowCoin()
	{
		txtCoin.text = GameSharedPref.GetCoin()+string.Empty;
	}

	public void ShowPower()
	{
	}


	public void UpdateTimer()
	{
		StartCoroutine(EncryptManager.decode("MBsMXBk5Fh4XAw=="));
	}

	/// <summary>
	/// The post-decrement gives time the value from before the tick. If LevelManager.time is 11,
	/// time becomes 11 and the field becomes 10, and on the next tick time is 10, which switches
	/// the music. The text always shows the value from before the decrement.
	/// </summary>
	IEnumerator StartLevel()
	{
		while(true)
		{
			yield return new WaitForSeconds(1f);

			int time = LevelManager.Instance.time--;
			if(time == 10)
			{
				SoundManager.Instance.StopAllMusic();
				SoundManager.Instance.PlayMusic(EncryptManager.decode("FwYASzIBGgsZ"));
			}

			// When the time runs out the character dies and the coroutine with the decoded name is
			// stopped.
			if(time <= 0)
			{
				// Het gio -- that bai
				gameOver = true;
				songoku.Death();
				StopCoroutine(EncryptManager.decode("MBsMXBk5Fh4XAw=="));
			}

			txtTimer.text = Utils.ConvertSecondToTimer(time);
		}
	}

	public void ShakePanelCoin()
	{
		// Shakes the scale for 0.2 s with strength 0.1, vibrato 2 and randomness 10, then sets the
		// scale back to exactly one.
		panelCoin.DOShakeScale(0.2f,0.1f,2,10).OnComplete(()=>{
			panelCoin.localScale = Vector3.one;
		});
	}

	public void GameOver()
	{
		EndLevel();
		UIMainManager.Instance.ShowPopupDefeat();
	}

	public void Win()
	{
		EndLevel();

		UIMainManager.Instance.ShowPopupVictory();
	}


	/// <summary>
	/// Stops the decoded-name coroutine, blocks the UI through UIMainManager and hides the
	/// joystick.
	/// </summary>
	public void EndLevel()
	{
		StopCoroutine(EncryptManager.decode("MBsMXBk5Fh4XAw=="));

		UIMainManager.Instance.ShowBlock();
		HideJoyStick();
	}

	public void Relife()
	{
		ShowJoyStick();
		StartCoroutine(EncryptManager.decode("MBsMXBk5Fh4XAw=="));
	}
}
