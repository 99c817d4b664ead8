using System;
using UnityEngine;

[Serializable]
public class CarInputsAcceleration : MonoBehaviour
{
	/// <summary>
	/// These statics are shared across instances and read by CarInputsReverse. Start resets them
	/// for each scene.
	/// </summary>
	[NonSerialized]
	public static float accelatorSpeed;

	[NonSerialized]
	public static bool isAccelaratorWithTakeOff;

	[NonSerialized]
	public static bool up_Pressed;

	public Texture up;

	public CarInputsAcceleration()
	{
	}

	public virtual void Start()
	{
		isAccelaratorWithTakeOff = false;
		up_Pressed = false;
		accelatorSpeed = 0;
	}

	public virtual void Update()
	{
		// With no pedal held, the value drops 0.5 per frame down to zero. CarInputsReverse raises
		// it back up to zero from below. Both steps are per frame, so the rate depends on frame
		// rate.
		if (!up_Pressed && !isAccelaratorWithTakeOff && !CarInputsReverse.down_Pressed && accelatorSpeed >= 0f)
		{
			accelatorSpeed = Mathf.Max(accelatorSpeed - 0.5f, 0f);
		}
	}

	public virtual void OnGUI()
	{
		GUI.Label(new Rect(0, 0, 500, 50), "Accelometer:" + accelatorSpeed);
		// The speed label is drawn on every platform, but the button only on touch players.
		if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.WP8Player && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			return;
		}
		GUI.backgroundColor = Color.clear;
		if (GUI.RepeatButton(new Rect(Screen.width - 150, Screen.height - 150, 150, 150), up))
		{
			// It only adds while the value is at most 1, so it tops out at 1.2.
			if (!(accelatorSpeed > 1f) && !CarInputsReverse.down_Pressed)
			{
				up_Pressed = true;
				isAccelaratorWithTakeOff = true;
				accelatorSpeed += 0.2f;
			}
		}
		else if (up_Pressed && isAccelaratorWithTakeOff && !CarInputsReverse.down_Pressed)
		{
			up_Pressed = false;
			isAccelaratorWithTakeOff = false;
		}
	}
}
