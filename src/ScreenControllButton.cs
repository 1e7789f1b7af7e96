/*
 * Component with an empty constructor, Start and Update; it does nothing of its own.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class ScreenControllButton : MonoBehaviour 
{
	public ScreenControllButton()
	{
	}

	void Start () 
	{
	}
	
	void Update () 
	{
	}
}
