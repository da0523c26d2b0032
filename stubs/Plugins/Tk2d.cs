// Stand-in for 2D Toolkit (tk2d): plain components that keep the state the game sets.
using UnityEngine;

public class tk2dButton : MonoBehaviour
{
	public delegate void ButtonHandlerDelegate(tk2dButton source);
	public event ButtonHandlerDelegate ButtonDownEvent;
	public event ButtonHandlerDelegate ButtonUpEvent;

	// The host's touch: a press and a release of the button.
	public void Press() { ButtonDownEvent?.Invoke(this); }
	public void Release() { ButtonUpEvent?.Invoke(this); }
}

public class tk2dSprite : MonoBehaviour
{
	public string spriteName;

	public void SetSprite(string name) { spriteName = name; }
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text;
}

public class tk2dClippedSprite : MonoBehaviour
{
	public Rect ClipRect;
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	public bool Playing { get; private set; }
	public int CurrentFrame { get; private set; }

	public void Play() { Playing = true; }

	public void StopAndResetFrame()
	{
		Playing = false;
		CurrentFrame = 0;
	}
}
