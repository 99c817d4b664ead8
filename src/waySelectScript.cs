/*
 * Handles the mode-select screen. A touch on one of three world-space button colliders either sets
 * playScene.isOneWayGame and loads the race, or returns to the home page. Dragging on the slider
 * moves its knob and stores a tilt sensitivity. Start resets the stored sensitivity to 1 each time
 * this screen loads.
 */
using UnityEngine;

[System.Serializable]
public class waySelectScript : MonoBehaviour
{
	public GameObject oneWayBtn;
	public GameObject twoWayBtn;
	public GameObject menuBtn;
	public GameObject mySlider;
	public GameObject mySliderBtn;
	public float lastPos;

	public virtual void Start()
	{
		PlayerPrefs.SetFloat("mySensitivity", 1);
	}

	public virtual void Update()
	{
		// Buttons react only on the frame the press begins. The slider below follows the touch for
		// as long as it is held.
		if (Input.GetMouseButtonDown(0))
		{
			Ray toch = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = new RaycastHit();
			if (oneWayBtn.collider.Raycast(toch, out hit, 500.0f))
			{
				playScene.isOneWayGame = true;
				Application.LoadLevel("playScene");
			}
			if (twoWayBtn.collider.Raycast(toch, out hit, 500.0f))
			{
				playScene.isOneWayGame = false;
				Application.LoadLevel("playScene");
			}
			if (menuBtn.collider.Raycast(toch, out hit, 500.0f))
				Application.LoadLevel("homePage");
		}
		if (Input.GetMouseButton(0))
		{
			Ray toch = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = new RaycastHit();
			if (mySlider.collider.Raycast(toch, out hit, 500.0f))
			{
				Vector3 mouse;
				mouse = Input.mousePosition;
				mouse.z = 7;
				// Unprojects the touch point 7 units in front of the camera to get a world
				// position for the knob.
				mouse = Camera.main.ScreenToWorldPoint(mouse);
				float sensiVal;
				Vector3 sliderPos = mySliderBtn.transform.position;
				sliderPos.z = mouse.z;
				mySliderBtn.transform.position = sliderPos;
				if (mySliderBtn.transform.position.z < 69.5)
				{
					sliderPos = mySliderBtn.transform.position;
					sliderPos.z = 69.5f;
					mySliderBtn.transform.position = sliderPos;
				}
				if (mySliderBtn.transform.position.z > 72.25)
				{
					sliderPos = mySliderBtn.transform.position;
					sliderPos.z = 72.25f;
					mySliderBtn.transform.position = sliderPos;
				}
				// Only the knob's z follows the pointer, clamped to the range 69.5 to 72.25.
				// Sensitivity maps that range linearly around 70.875, giving 0.5 at the low end,
				// 1.0 in the middle and 1.5 at the top.
				sensiVal = 1.0f + (mySliderBtn.transform.position.z - 70.875f) / 2.75f;
				MonoBehaviour.print("my Tilt Sensitivity is " + sensiVal);
				PlayerPrefs.SetFloat("mySensitivity", sensiVal);
			}
		}
	}

	public virtual void Main()
	{
	}
}
