using System;
using UnityEngine;

[Serializable]
public class CarControllerScript : MonoBehaviour
{
	public WheelCollider WheelFL;

	public WheelCollider WheelFR;

	public WheelCollider WheelRL;

	public WheelCollider WheelRR;

	public float maxTorque = 50;

	public float lowestSteerAtSpeed = 50;

	public float lowSpeedSteerAngel = 10;

	public float highSpeedSteerAngel = 5;

	public float maxBrakeTorque = 100;

	/// <summary>
	/// The player's car is the only one, so playScene and garageScript reach these through the
	/// class: playScene shows currentSpeed, and both set topSpeed, which this car never picks.
	/// </summary>
	[NonSerialized]
	public static float currentSpeed;

	[NonSerialized]
	public static float topSpeed;

	public CarControllerScript()
	{
	}

	public virtual void FixedUpdate()
	{
		if (playScene.isGamePaused)
		{
			return;
		}
		// As on the traffic car, the speed comes from the rear-left wheel's rpm. The rear wheels
		// drive up to topSpeed and the front wheels brake above it.
		currentSpeed = 6 * WheelRL.radius * WheelRL.rpm * 60 / 1000;
		currentSpeed = Mathf.Round(currentSpeed);
		if (currentSpeed <= topSpeed)
		{
			WheelRR.motorTorque = maxTorque;
			WheelRL.motorTorque = maxTorque;
			WheelFR.brakeTorque = 0;
			WheelFL.brakeTorque = 0;
		}
		else
		{
			WheelRR.motorTorque = 0;
			WheelRL.motorTorque = 0;
			WheelFR.brakeTorque = maxBrakeTorque;
			WheelFL.brakeTorque = maxBrakeTorque;
		}
		// The phone's tilt times the sensitivity saved on the way-select screen steers; the angle
		// narrows from lowSpeedSteerAngel to highSpeedSteerAngel as the speed reaches
		// lowestSteerAtSpeed.
		float steerAngle = Mathf.Lerp(lowSpeedSteerAngel, highSpeedSteerAngel, currentSpeed / lowestSteerAtSpeed) * Input.acceleration.x * PlayerPrefs.GetFloat("mySensitivity");
		WheelFL.steerAngle = steerAngle;
		WheelFR.steerAngle = steerAngle;
	}
}
