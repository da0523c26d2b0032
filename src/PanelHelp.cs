/*
 * Show sets the help text and moves the bar to y -2.76, Hide moves it to y -10; the isShow flag
 * turns repeat calls into no-ops.
 */
using Rooster;
using UnityEngine;

public class PanelHelp : SingletonGame<PanelHelp> {
	
	public tk2dTextMesh txtHelp;
	
	Transform trans;
	
	bool isShow;
	
	void Awake()
	{
		trans = transform;
	}
	public void Show(string message)
	{
		if(isShow == false)
		{
			txtHelp.text = message;
			trans.localPosition = new Vector3(0,-2.76f,10);
			isShow = true;
		}
	}
	
	public void Hide()
	{
		if(isShow)
		{
			isShow = false;
			trans.localPosition = new Vector3(0,-10f,10);
		}
	}
}
