// Stand-in for NGUI: plain widgets and tweens that keep the state the game sets.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = new Color(1, 1, 1, 1);
}

public class UILabel : UIWidget
{
	public string text;
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UIGrid : MonoBehaviour { }

public class UITweener : MonoBehaviour
{
	public float duration = 1f;
	// Which way it last played: true forward, false reverse, null never.
	public bool? playedForward;

	public void Play(bool forward) { playedForward = forward; }
	public void PlayReverse() { Play(false); }
}

public class TweenPosition : UITweener { }
public class TweenAlpha : UITweener { }
public class TweenScale : UITweener { }
