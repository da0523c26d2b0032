/*
 * Turns its assigned child GameObject on or off when called.
 */
using UnityEngine;

public class LifeAndPowerIcon : MonoBehaviour {
	public GameObject child;

	public void ActiveChild(){
		child.SetActive (true);
	}

	public void DeactiveChild(){
		child.SetActive (false);
	}
}
