/*
 * Checks a traffic car's driving model on its own, and the on-screen pedals. Alone places a
 * third-prefab car off the road and returns its controller. The tests then steer it by changing
 * topSpeed, the rigidbody speed or gearRatio, and read back the wheel torques, friction
 * stiffnesses, wheel mesh positions and engine pitch. PedalTests holds or releases touches at
 * fixed pedal positions and reads the static flags and the acceleration value those inputs set.
 */
using UnityEngine;
using Xunit;

public class TrafficTests : Play
{
	/// <summary>A traffic car off the road, where nothing else reaches it.</summary>
	static CarControllerScriptenemy Alone()
	{
		playScene race = Race();
		// At x 300 and z 0 the car stands apart from the spawned traffic. One frame lets its
		// controller start.
		var car = (GameObject)Object.Instantiate(race.myEnemyArr[2]);
		car.transform.position = new Vector3(300, 1.5f, 0);
		Game.Frames(1, false);
		return car.GetComponent<CarControllerScriptenemy>();
	}

	[Fact]
	public void ATrafficCarKeepsItsTopSpeedAndBrakesAboveIt()
	{
		CarControllerScriptenemy car = Alone();
		Assert.InRange(car.topSpeed, 50, 89);
		Game.Frames(150, false);
		// The car settles within 4 of a top speed between 50 and 89.
		Assert.InRange(car.currentSpeed, car.topSpeed - 4, car.topSpeed + 4);
		// Lowering topSpeed below the current speed makes the car brake: full brake torque, and
		// rear friction stiffness reduced to 0.05 forward and 0.085 sideways.
		car.topSpeed = 10;
		Game.Frames(2, false);
		Assert.Equal(car.maxBrakeTorque, car.WheelFL.brakeTorque);
		Assert.Equal(0.05f, car.WheelRL.forwardFriction.stiffness);
		Assert.Equal(0.085f, car.WheelRR.sidewaysFriction.stiffness, 4);
		Game.Frames(60, false);
		// Once the car is near the new top speed of 10, the brakes release and the friction
		// stiffness returns to 1.
		Assert.InRange(car.currentSpeed, 6, 14);
		Assert.Equal(1, car.WheelFL.forwardFriction.stiffness);
	}

	[Fact]
	public void RollingBackSlipsTheFrontWheels()
	{
		CarControllerScriptenemy car = Alone();
		// A negative speed makes the car roll backwards. The front wheels slip with a forward
		// stiffness of 0.05, while the rear wheels stay at 1.
		car.rigidbody.speed = -10;
		Game.Frames(2, false);
		Assert.True(car.currentSpeed < 0);
		Assert.Equal(0.05f, car.WheelFR.forwardFriction.stiffness);
		Assert.Equal(1, car.WheelRR.forwardFriction.stiffness);
	}

	[Fact]
	public void WheelMeshesSpinAndFollowTheRoadAndPitchFollowsTheGear()
	{
		CarControllerScriptenemy car = Alone();
		// Off the road the wheel mesh hangs at y 0.7. On the road at x 230 it sits on the surface
		// at 0.9 and spins.
		Vector3 hanging = car.WheelFLTrans.position;
		car.transform.position = new Vector3(230, 1.5f, 300);
		Game.Frames(20, false);
		Assert.Equal(0.9f, car.WheelFLTrans.position.y, 3);
		Assert.Equal(0.7f, hanging.y, 3);
		Assert.NotEqual(0, car.WheelRLTrans.localEulerAngles.x);
		Assert.Equal(1, car.gear);
		// Pitch is (speed - 25) / 25 + 1 in gear 1, so a speed of 35 gives 1.4. With gearRatio set
		// to {10, 20}, the same formula uses 10 instead of 25.
		Assert.Equal((car.currentSpeed - 25) / 25 + 1, car.audio.pitch, 4);
		car.gearRatio = new[] { 10, 20 };
		Game.Frames(1, false);
		Assert.Equal(1, car.gear);
		Assert.Equal((car.currentSpeed - 10) / 10 + 1, car.audio.pitch, 4);
	}
}

public class PedalTests : Play
{
	/// <summary>
	/// Screen x positions of the three pedals, and the y of the bottom row they sit on.
	/// </summary>
	const float Accelerator = 700, Reverse = 50, Brake = 250, Bottom = 50;

	[Fact]
	public void PedalsSetTheirValuesWhileHeldAndFallBackAfter()
	{
		Race();
		Input.mousePosition = new Vector3(Reverse, Bottom, 0);
		// Holding reverse for 10 frames gives -1.5, which the HUD shows as "Accelometer:-1.5". The
		// value returns to 0 within 4 frames of release.
		Game.Frames(10, true);
		Assert.Equal(-1.5f, CarInputsAcceleration.accelatorSpeed, 4);
		Assert.Contains("text: Accelometer:-1.5", Screen());
		Game.Frames(4, false);
		Assert.Equal(0, CarInputsAcceleration.accelatorSpeed, 4);
		// Holding the accelerator for 10 frames gives 1.2, and the value is 0 again 3 frames after
		// release.
		Game.Hold(Accelerator, Bottom, 10);
		Assert.Equal(1.2f, CarInputsAcceleration.accelatorSpeed, 4);
		Assert.False(CarInputsReverse.down_Pressed);
		Game.Frames(3, false);
		Assert.Equal(0, CarInputsAcceleration.accelatorSpeed);
		Game.Hold(Accelerator, Bottom, 10);
		Game.Frames(1, false);
		// Holding reverse for 5 frames right after the accelerator reaches -1.3.
		Game.Hold(Reverse, Bottom, 5);
		Assert.Equal(-1.3f, CarInputsAcceleration.accelatorSpeed, 4);
		Game.Frames(3, false);
		Assert.Equal(0, CarInputsAcceleration.accelatorSpeed);
		Input.mousePosition = new Vector3(Brake, Bottom, 0);
		// The brake flag is set only while the brake is held and clears one frame after release.
		// Reverse stays unpressed throughout.
		Game.Frames(3, true);
		Assert.True(CarInputsBreaks.breaks_Pressed);
		Assert.False(CarInputsReverse.down_Pressed);
		Game.Frames(1, false);
		Assert.False(CarInputsBreaks.breaks_Pressed);
	}
}
