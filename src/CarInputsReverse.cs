/*
 * Lowers the shared CarInputsAcceleration.accelatorSpeed while an on-screen button is held, on
 * mobile players only. Its two flags pause the return toward zero both here and in
 * CarInputsAcceleration.
 */
using System;
using UnityEngine;

[Serializable]
public class CarInputsReverse : MonoBehaviour
{
	[NonSerialized]
	public static bool isAccelaratorWithTakeOff;

	[NonSerialized]
	public static bool down_Pressed;

	public Texture down;

	public CarInputsReverse()
	{
	}

	public virtual void Start()
	{
		isAccelaratorWithTakeOff = false;
		down_Pressed = false;
	}

	public virtual void Update()
	{
		// This mirrors the decay in CarInputsAcceleration: values below zero climb 0.5 per frame,
		// up to zero, when nothing is held.
		if (!down_Pressed && !isAccelaratorWithTakeOff && CarInputsAcceleration.accelatorSpeed <= 0f)
		{
			CarInputsAcceleration.accelatorSpeed = Mathf.Min(CarInputsAcceleration.accelatorSpeed + 0.5f, 0f);
		}
	}

	public virtual void OnGUI()
	{
		if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.WP8Player && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			return;
		}
		GUI.backgroundColor = Color.clear;
		// The button spans the full screen width across the bottom 200 pixels.
		if (GUI.RepeatButton(new Rect(0, Screen.height - 200, Screen.width, 200), down))
		{
			// Each GUI pass while held subtracts 0.5 until the value drops below -1: from zero it
			// goes -0.5, -1.0, -1.5, then stops, so -1.5 is the floor.
			if (!(CarInputsAcceleration.accelatorSpeed < -1f))
			{
				down_Pressed = true;
				isAccelaratorWithTakeOff = true;
				CarInputsAcceleration.accelatorSpeed -= 0.5f;
			}
		}
		else if (down_Pressed && isAccelaratorWithTakeOff)
		{
			down_Pressed = false;
			isAccelaratorWithTakeOff = false;
		}
	}
}
