/*
 * Shows a brake button only on Android, WP8 and iPhone players and publishes whether it is held
 * through a static flag. The flag turns true on each GUI pass that reports the press and false on
 * the first pass after release.
 */
using System;
using UnityEngine;

[Serializable]
public class CarInputsBreaks : MonoBehaviour
{
	[NonSerialized]
	public static bool breaks_Pressed;

	public Texture breaks;

	public CarInputsBreaks()
	{
	}

	public virtual void Start()
	{
		breaks_Pressed = false;
	}

	public virtual void OnGUI()
	{
		if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.WP8Player && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			return;
		}
		GUI.backgroundColor = Color.clear;
		if (GUI.RepeatButton(new Rect(170, Screen.height - 200, 170, 170), breaks))
		{
			breaks_Pressed = true;
		}
		else if (breaks_Pressed)
		{
			breaks_Pressed = false;
		}
	}
}
