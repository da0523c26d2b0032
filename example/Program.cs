/*
 * Drives the game from the console. Main registers the scene builders, loads the game scene, steps
 * one frame and prints Status. Each later non-blank line goes to Execute, which finds the live
 * managers by type, acts, and returns true so that Main prints Status again, or returns false so
 * that Main echoes the line as unknown. Sticks, buttons and popups are acted on only when Stick,
 * Touch, Open or ConfirmOpen find them visible.
 */
using System;
using System.Linq;
using Rooster;
using UnityEngine;

/// <summary>
/// Starts the game scene, then reads one command a line and prints one status line after each.
/// A touch lasts one frame: a button is pressed, a frame runs, and it is released.
/// </summary>
public static class Program
{
	public static void Main()
	{
		// LoadLevel is given a name that Register has just mapped to a builder.
		Register();
		Application.LoadLevel(GameScene.Name);
		EngineLoop.Step();
		Console.WriteLine(Status());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0)
				continue;
			Console.WriteLine(Execute(line.Trim()) ? Status() : "unknown command: " + line.Trim());
		}
	}

	public static void Register()
	{
		EngineLoop.Scenes[GameScene.Name] = GameScene.Build;
		EngineLoop.Scenes[ShopScene.Name] = ShopScene.Build;
	}

	// Runs one command; false when there is no such command.
	public static bool Execute(string line)
	{
		// Repeated spaces give no empty words. Main passes only trimmed non-blank lines, so
		// words[0] always exists.
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		var controller = UnityEngine.Object.FindObjectOfType<ControllerManager>();
		var main = UnityEngine.Object.FindObjectOfType<UIMainManager>();
		var confirm = UnityEngine.Object.FindObjectOfType<PopupConfirm>();
		var shop = UnityEngine.Object.FindObjectOfType<ShopManager>();
		// An item is chosen only with exactly two words, by comparing the second word with the
		// item's type name in lower case, so the word must be typed in lower case.
		var item = words.Length == 2 ? UnityEngine.Object.FindObjectsOfType<ShopItem>().FirstOrDefault(i => i.type.ToString().ToLower() == words[1]) : null;
		switch (words[0])
		{
			case "left": Stick(controller?.etcLeft, true); break;
			case "right": Stick(controller?.etcRight, true); break;
			case "release": Stick(controller?.etcLeft, false); Stick(controller?.etcRight, false); break;
			case "jump": Touch(controller?.buttonJump); break;
			case "fire": Touch(controller?.buttonFire); break;
			case "fight": Touch(controller?.buttonFighting); break;
			case "wait":
				float seconds;
				// InvariantCulture makes "0.5" parse the same under any locale. This case returns
				// before the trailing Step because Run has already advanced time.
				if (words.Length != 2 || !float.TryParse(words[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
					return false;
				EngineLoop.Run(seconds);
				return true;
			// Open is false when main is null, so main is non-null wherever the click runs.
			case "revive": if (Open(main?.popupDefeat)) main.popupDefeat.OnClickShop(); break;
			case "home": if (Open(main?.popupDefeat)) main.popupDefeat.OnClickHome(); break;
			case "map": if (Open(main?.popupDefeat)) main.popupDefeat.OnClickMap(); break;
			case "replay": if (Open(main?.popupDefeat)) main.popupDefeat.OnClickReplay(); break;
			case "receive": if (Open(main?.popupFinishBoss)) main.popupFinishBoss.OnClickRecieve(); break;
			case "yes": if (ConfirmOpen(confirm)) confirm.OnClickYes(); break;
			case "no": if (ConfirmOpen(confirm)) confirm.OnClickNo(); break;
			case "buy": if (item == null) return false; item.OnClickBuyCoin(); break;
			case "inapp": if (item == null) return false; item.OnClickBuyInApp(); break;
			case "more": if (shop != null) shop.OnClickInApp(); break;
			case "less": if (shop != null && shop.buttonShop.activeInHierarchy) shop.OnClickBackShop(); break;
			case "back": if (shop != null) shop.OnClickBack(); break;
			case "shop": Application.LoadLevel(ShopScene.Name); break;
			case "game": Application.LoadLevel(GameScene.Name); break;
			default: return false;
		}
		// Every command except wait and unknown ones ends with one extra frame.
		EngineLoop.Step();
		return true;
	}

	static bool Open(Component popup)
	{
		return popup != null && popup.gameObject.activeInHierarchy;
	}

	static bool ConfirmOpen(PopupConfirm confirm)
	{
		// The popup counts as open only while its fade is active and its position tween last
		// played forward.
		return confirm != null && confirm.fade.activeSelf && confirm.tweenPosition.playedForward == true;
	}

	// A hidden joystick can't be touched.
	static void Stick(ETCButton stick, bool down)
	{
		// The stick is null when no HUD exists, as in the shop.
		if (stick == null || !stick.gameObject.activeInHierarchy)
			return;
		if (down)
			stick.onDown.Invoke();
		else
			stick.onUp.Invoke();
	}

	// A button moved off screen can't be touched.
	static void Touch(tk2dButton button)
	{
		if (button == null || !OnScreen(button.transform))
			return;
		button.Press();
		// The press lasts exactly one frame step before release.
		EngineLoop.Step();
		button.Release();
	}

	public static bool OnScreen(Transform button)
	{
		// A button counts as visible when its local x is within 12 and its y is within 8.
		// ButtonJump at (8,-2) passes, and one moved to x 20 doesn't.
		return button.gameObject.activeInHierarchy && Math.Abs(button.localPosition.x) <= 12 && Math.Abs(button.localPosition.y) <= 8;
	}

	public static string Status()
	{
		var scene = "[" + Application.loadedLevelName + "]";
		var shop = UnityEngine.Object.FindObjectOfType<ShopManager>();
		var confirm = UnityEngine.Object.FindObjectOfType<PopupConfirm>();
		var popups = ConfirmOpen(confirm) ? " | confirm: " + confirm.txtMessage.text : "";
		if (shop != null)
		{
			var items = UnityEngine.Object.FindObjectsOfType<ShopItem>().Select(i => " | " + i.title + " " + i.txtCoin.text + " icons " + i.iconList.Count(o => o.activeSelf));
			// The shop status is returned before any game status. Panel x positions are printed
			// with no decimals.
			return scene + " coin " + shop.txtCoin.text + string.Concat(items) + " | shop x " + shop.shop.localPosition.x.ToString("F0") + " in-app x " + shop.shopInApp.localPosition.x.ToString("F0") + popups;
		}
		var controller = UnityEngine.Object.FindObjectOfType<ControllerManager>();
		if (controller == null)
			return scene;
		var main = UnityEngine.Object.FindObjectOfType<UIMainManager>();
		var boss = UnityEngine.Object.FindObjectOfType<BossTenshinhan>();
		var player = controller.songoku;
		// Each later check prepends its text, so the order reads victory, finish boss, defeat,
		// then confirm.
		if (Open(main.popupDefeat))
			popups = " | defeat" + popups;
		if (Open(main.popupFinishBoss))
			popups = " | finish boss" + popups;
		if (main.popupVictory.activeInHierarchy)
			popups = " | victory" + popups;
		// Lives print as filled icons over shown slots, so three shown slots with two filled print
		// "2/3".
		return scene + " lives " + controller.lifeList.Count(l => l.child.activeInHierarchy) + "/" + controller.lifeList.Count(l => l.gameObject.activeSelf)
			+ " beam " + controller.bean.text + " coin " + controller.txtCoin.text + " timer " + controller.txtTimer.text
			+ " player " + (player != null && player.gameObject.activeInHierarchy ? player.transform.position.ToString() : "gone")
			+ " boss " + (boss != null ? boss.HP.ToString() : "gone") + popups;
	}
}
