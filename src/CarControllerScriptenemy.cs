/*
 * Drives a computer-controlled car with four WheelColliders and keeps its visible wheel meshes in
 * step with them. Each physics step, Control derives currentSpeed from the rear-left wheel's rpm
 * and applies full rear motor torque while under topSpeed; HandBrake then brakes the front wheels
 * and loosens rear grip whenever that speed is exceeded. Each frame, Update spins, steers and
 * seats the wheel meshes, lowers front grip while rolling backwards, and sets the engine pitch
 * from the speed band. Update reads currentSpeed and braked as FixedUpdate left them, and both
 * loops skip all work while playScene.isGamePaused is set.
 */
using System;
using UnityEngine;

[Serializable]
public class CarControllerScriptenemy : MonoBehaviour
{
	public WheelCollider WheelFL;

	public WheelCollider WheelFR;

	public WheelCollider WheelRL;

	public WheelCollider WheelRR;

	public Transform WheelFLTrans;

	public Transform WheelFRTrans;

	public Transform WheelRLTrans;

	public Transform WheelRRTrans;

	public float maxTorque = 50;

	public float lowestSteerAtSpeed = 50;

	public float lowSpeedSteerAngel = 10;

	public float highSpeedSteerAngel = 1;

	/// <summary>
	/// Set by HandBrake; Control runs before it in FixedUpdate, so Control sees the value from the
	/// previous physics step.
	/// </summary>
	private bool braked;

	public float maxBrakeTorque = 100;

	/// <summary>
	/// Baseline stiffness captured once in SetValues; given back to the rear wheels when not
	/// braking and to the front wheels when not reversing.
	/// </summary>
	private float mySidewayFriction;

	private float myForwardFriction;

	private float slipSidewayFriction;

	private float slipForwardFriction;

	public GameObject backLightObject;

	public Material idleLightMaterial;

	public Material brakeLightMaterial;

	public Material reverseLightMaterial;

	public float currentSpeed;

	public float topSpeed = 80;

	public float maxReverseSpeed = 50;

	public float decellarationSpeed = 30;

	/// <summary>
	/// EngineSound reads these as speed limits per gear and needs at least one entry to index.
	/// </summary>
	public int[] gearRatio;

	public int gear;

	public GameObject Spark;

	public GameObject collisionSound;

	public CarControllerScriptenemy()
	{
	}

	public virtual void Start()
	{
		// centerOfMass is a struct property, so each axis is copied, changed and written back; the
		// result sits lower (y -0.9) and further forward (z 0.5) in the body's local space.
		Vector3 centerOfMass = rigidbody.centerOfMass;
		centerOfMass.y = -0.9f;
		rigidbody.centerOfMass = centerOfMass;
		centerOfMass = rigidbody.centerOfMass;
		centerOfMass.z = 0.5f;
		rigidbody.centerOfMass = centerOfMass;
		// Must run before the first FixedUpdate, because HandBrake and ReverseSlip restore grip
		// from the values it stores.
		SetValues();
		// Replaces the inspector value with a whole number from 50 to 89, since the integer
		// overload excludes the upper bound.
		topSpeed = UnityEngine.Random.Range(50, 90);
	}

	public virtual void SetValues()
	{
		// Both baselines come from the rear-right wheel only and are later applied to front and
		// rear pairs alike.
		myForwardFriction = WheelRR.forwardFriction.stiffness;
		mySidewayFriction = WheelRR.sidewaysFriction.stiffness;
		slipForwardFriction = 0.05f;
		slipSidewayFriction = 0.084999997f;
	}

	public virtual void FixedUpdate()
	{
		if (playScene.isGamePaused)
		{
			return;
		}

		Control();
		HandBrake();
	}

	public virtual void HandBrake()
	{
		// Recomputed every step from the speed Control just measured, so braking stops as soon as
		// speed falls back to topSpeed.
		if (currentSpeed <= topSpeed)
		{
			braked = false;
		}
		else
		{
			braked = true;
		}
		if (braked)
		{
			// Cuts rear drive, clamps the front brakes and drops rear stiffness to 0.05 forward
			// and about 0.085 sideways.
			if (currentSpeed > 1f)
			{
				WheelFR.brakeTorque = maxBrakeTorque;
				WheelFL.brakeTorque = maxBrakeTorque;
				WheelRR.motorTorque = 0;
				WheelRL.motorTorque = 0;
				SetRearSlip(slipForwardFriction, slipSidewayFriction);
			}
			else if (currentSpeed < 0f)
			{
				WheelRR.brakeTorque = maxBrakeTorque;
				WheelRL.brakeTorque = maxBrakeTorque;
				WheelRR.motorTorque = 0;
				WheelRL.motorTorque = 0;
				SetRearSlip(1, 1);
			}
			else
			{
				SetRearSlip(1, 1);
			}
		}	
		else
		{
			// Rear brake torque is left as it is here; only the front brakes and rear grip are
			// reset.
			WheelFR.brakeTorque = 0;
			WheelFL.brakeTorque = 0;
			SetRearSlip(myForwardFriction, mySidewayFriction);
		}
		
	}

	public virtual void Control()
	{
		// Example: radius 0.5 and 300 rpm give 6 * 0.5 * 300 * 60 / 1000 = 54, and rounding then
		// keeps speeds whole.
		currentSpeed = 6 * WheelRL.radius * WheelRL.rpm * 60 / 1000;
		currentSpeed = Mathf.Round(currentSpeed);
		// Drive stays on only inside the window from -maxReverseSpeed to topSpeed; otherwise rear
		// torque is zeroed.
		if (currentSpeed <= topSpeed && currentSpeed > -maxReverseSpeed && !braked)
		{
			WheelRR.motorTorque = maxTorque;
			WheelRL.motorTorque = maxTorque;
		}
		else
		{
			WheelRR.motorTorque = 0;
			WheelRL.motorTorque = 0;
		}
		// Steering is held at zero each step, so the front wheels always point straight ahead.
		float steerAngle = 0;
		WheelFL.steerAngle = steerAngle;
		WheelFR.steerAngle = steerAngle;
	}

	public virtual void SetRearSlip(float currentForwardFriction, float currentSidewayFriction)
	{
		// WheelFrictionCurve is a struct, so each curve is copied, has only its stiffness changed
		// and is assigned back.
		WheelFrictionCurve forwardFriction = WheelRR.forwardFriction;
		forwardFriction.stiffness = currentForwardFriction;
		WheelRR.forwardFriction = forwardFriction;
		forwardFriction = WheelRL.forwardFriction;
		forwardFriction.stiffness = currentForwardFriction;
		WheelRL.forwardFriction = forwardFriction;
		WheelFrictionCurve sidewaysFriction = WheelRR.sidewaysFriction;
		sidewaysFriction.stiffness = currentSidewayFriction;
		WheelRR.sidewaysFriction = sidewaysFriction;
		sidewaysFriction = WheelRL.sidewaysFriction;
		sidewaysFriction.stiffness = currentSidewayFriction;
		WheelRL.sidewaysFriction = sidewaysFriction;
	}

	public virtual void SetFrontSlip(float currentForwardFriction, float currentSidewayFriction)
	{
		WheelFrictionCurve forwardFriction = WheelFR.forwardFriction;
		forwardFriction.stiffness = currentForwardFriction;
		WheelFR.forwardFriction = forwardFriction;
		forwardFriction = WheelFL.forwardFriction;
		forwardFriction.stiffness = currentForwardFriction;
		WheelFL.forwardFriction = forwardFriction;
		WheelFrictionCurve sidewaysFriction = WheelFR.sidewaysFriction;
		sidewaysFriction.stiffness = currentSidewayFriction;
		WheelFR.sidewaysFriction = sidewaysFriction;
		sidewaysFriction = WheelFL.sidewaysFriction;
		sidewaysFriction.stiffness = currentSidewayFriction;
		WheelFL.sidewaysFriction = sidewaysFriction;
	}

	public virtual void EngineSound()
	{
		// This picks the first gear whose ratio is above the speed, or the last gear when none is.
		// Pitch then runs from 1 at the previous ratio to 2 at this one. Example: ratios {20,40,60}
		// at speed 30 give gear 1 and pitch (30-20)/(40-20)+1 = 1.5.
		int gearIndex = 0;
		while (gearIndex < gearRatio.Length)
		{
			if (gearRatio[gearIndex] > currentSpeed || gearIndex == gearRatio.Length - 1)
			{
				gear = gearIndex;
				break;
			}
			gearIndex++;
		}
		float lowerRatio = 0f;
		float upperRatio = 0f;
		if (gearIndex == 0)
		{
			lowerRatio = 0f;
		}
		else
		{
			lowerRatio = gearRatio[gearIndex - 1];
		}
		upperRatio = gearRatio[gearIndex];
		float pitch = (currentSpeed - lowerRatio) / (upperRatio - lowerRatio) + 1;
		audio.pitch = pitch;
	}

	public virtual void Update()
	{
		if (playScene.isGamePaused)
		{
			return;
		}
		// Spins each mesh by rpm / 60 * 360 degrees per second; 300 rpm at a 0.02 s frame turns it
		// 36 degrees.
		WheelFLTrans.Rotate(WheelFL.rpm / 60 * 360 * Time.deltaTime, 0, 0);
		WheelFRTrans.Rotate(WheelFR.rpm / 60 * 360 * Time.deltaTime, 0, 0);
		WheelRLTrans.Rotate(WheelRL.rpm / 60 * 360 * Time.deltaTime, 0, 0);
		WheelRRTrans.Rotate(WheelRR.rpm / 60 * 360 * Time.deltaTime, 0, 0);
		// Sets the mesh's yaw to the collider's steer angle minus its current z angle.
		float frontLeftAngle = WheelFL.steerAngle - WheelFLTrans.localEulerAngles.z;
		Vector3 frontLeftEuler = WheelFLTrans.localEulerAngles;
		frontLeftEuler.y = frontLeftAngle;
		WheelFLTrans.localEulerAngles = frontLeftEuler;
		float frontRightAngle = WheelFR.steerAngle - WheelFRTrans.localEulerAngles.z;
		Vector3 frontRightEuler = WheelFRTrans.localEulerAngles;
		frontRightEuler.y = frontRightAngle;
		WheelFRTrans.localEulerAngles = frontRightEuler;
		WheelPosition();
		ReverseSlip();
		EngineSound();
	}

	public virtual void WheelPosition()
	{
		RaycastHit hit = default(RaycastHit);
		Vector3 position = default(Vector3);

		// Casts down over radius plus suspension travel; a hit puts the wheel centre one radius
		// above the ground, a miss hangs it at full suspension extension.
		if (Physics.Raycast(WheelFL.transform.position, -WheelFL.transform.up, out hit, WheelFL.radius + WheelFL.suspensionDistance)) position = hit.point + WheelFL.transform.up * WheelFL.radius; else position = WheelFL.transform.position - WheelFL.transform.up * WheelFL.suspensionDistance;
		WheelFLTrans.position = position;
		if (Physics.Raycast(WheelFR.transform.position, -WheelFR.transform.up, out hit, WheelFR.radius + WheelFR.suspensionDistance)) position = hit.point + WheelFR.transform.up * WheelFR.radius; else position = WheelFR.transform.position - WheelFR.transform.up * WheelFR.suspensionDistance;
		WheelFRTrans.position = position;
		if (Physics.Raycast(WheelRL.transform.position, -WheelRL.transform.up, out hit, WheelRL.radius + WheelRL.suspensionDistance)) position = hit.point + WheelRL.transform.up * WheelRL.radius; else position = WheelRL.transform.position - WheelRL.transform.up * WheelRL.suspensionDistance;
		WheelRLTrans.position = position;
		if (Physics.Raycast(WheelRR.transform.position, -WheelRR.transform.up, out hit, WheelRR.radius + WheelRR.suspensionDistance)) position = hit.point + WheelRR.transform.up * WheelRR.radius; else position = WheelRR.transform.position - WheelRR.transform.up * WheelRR.suspensionDistance;
		WheelRRTrans.position = position;
	}

	public virtual void ReverseSlip()
	{
		// Front wheels lose grip while the car rolls backwards and regain the baseline when it
		// moves forward or stops.
		if (currentSpeed < 0f)
		{
			SetFrontSlip(slipForwardFriction, slipSidewayFriction);
		}
		else
		{
			SetFrontSlip(myForwardFriction, mySidewayFriction);
		}
	}

	public virtual void OnCollisionEnter(Collision other)
	{
		// The sparks and the crash sound remove themselves through their DestroyTimerScript.
		Instantiate(Spark, transform.position, transform.rotation);
		Instantiate(collisionSound, transform.position, transform.rotation);
	}
}
