// Stand-in for Easy Touch Controls' button: the host invokes onDown and onUp as the touch.
using UnityEngine;
using UnityEngine.Events;

public class ETCButton : MonoBehaviour
{
	public UnityEvent onDown = new UnityEvent();
	public UnityEvent onUp = new UnityEvent();
}
