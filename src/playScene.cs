/*
 * Runs one race. Start resets the per-run counters and builds two terrain tiles and the chosen
 * player car. Update advances the score, the timer or lives, enemy spawning and steering, the
 * camera follow and the results screen, and OnGUI draws the pause, resume and menu buttons. Static
 * fields carry state between scenes and scripts: isOneWayGame and isArcadeGame pick the mode,
 * isGamePaused stops Update's work, and CarControllerScript's static currentSpeed and topSpeed
 * link this script to the player's car. enemyArrList and enemyArrXPosList are parallel lists, so
 * every add or remove must touch both at the same index.
 */
using UnityEngine;

[System.Serializable]
public class playScene : MonoBehaviour
{
	public GUIText myScoreText;
	public GUIText myLifeText;
	public GUIText myCoinText;
	public GUIText myCloseCallText;
	public GUIText mySpeedText;
	public GameObject myTerrain;
	public GameObject myTerrain1;
	public GameObject[] myCar;
	public GameObject myCameraObject;
	public Camera myCamera;
	public GameObject[] myEnemyArr;
	public int myFrameCount;
	public GameObject myFinalCar;
	public GameObject myFinalTerrain1;
	public GameObject myFinalTerrain2;
	public System.Collections.ArrayList enemyArrList = new System.Collections.ArrayList();
	/// <summary>
	/// Holds the spawn x of each enemy, boxed as a float, at the same index as its car in
	/// enemyArrList. Update pushes each enemy back to this x every frame.
	/// </summary>
	public System.Collections.ArrayList enemyArrXPosList = new System.Collections.ArrayList();
	public float lastzPosFinalCar;
	public int myScore;
	/// <summary>
	/// Close-call chain multiplier. It is static, but Start resets it to 1 on each run.
	/// </summary>
	public static int myConstantCloseCall;
	/// <summary>
	/// Counts the frames left before the close-call chain resets. It is set to 90 on each close
	/// call and lowered by one on every unpaused frame.
	/// </summary>
	public int myConstantCloseCallCounter;
	public int myFinalCoins;
	public int closeCallNum;
	public GUITexture myInstruction;
	public GameObject uiLayer;
	public GameObject uiCloseOT;
	public GameObject uiScoreTally;
	public GameObject uiCoinMission;
	public GameObject uiCoinTotal;
	public GameObject uiMenuBtn;
	public GameObject pauseBtn;
	public GameObject uiReplayBtn;
	public int oldCoinValue;
	public static int totalLife = 3;
	public static bool isArcadeGame;
	/// <summary>
	/// Game-over state as described on Update. It is static, so it survives scene loads until Start
	/// sets it back to 1.
	/// </summary>
	public static int isGameOver = 1;
	public static bool isOneWayGame;
	public int totalTime = 3600;
	public static bool isGamePaused;
	public Texture pauseBtnTexture;
	public Texture resumeBtnTexture;
	public Texture menuBtnTexture;
	public Texture replayBtnTexture;
	public Texture bgTexture;

	public virtual void Start()
	{
		// -1 is Unity's SleepTimeout.NeverSleep, which keeps the screen on during play.
		Screen.sleepTimeout = -1;
		isGamePaused = false;
		myScore = 0;
		// Arcade timer counted in frames. Update shows minutes as totalTime / 1800 and seconds as
		// totalTime / 30 % 60, which assumes 30 frames per second. After the first decrement, 3609
		// shows "2 : 0".
		totalTime = 3610;
		closeCallNum = 0;
		isGameOver = 1;
		// Coin balance at the start of the run. The results screen subtracts it from myFinalCoins
		// to get the coins earned from close overtakes.
		oldCoinValue = PlayerPrefs.GetInt("myFinalCoins");
		myConstantCloseCallCounter = 0;
		myConstantCloseCall = 1;
		totalLife = 3;
		if (isArcadeGame)
			totalLife = 1;
		myFinalCoins = PlayerPrefs.GetInt("myFinalCoins");
		// Font size scales from a 480-pixel-high reference in integer math, so a 960-pixel-high
		// screen gives 64.
		myScoreText.fontSize = 32 * Screen.height / 480;
		myLifeText.fontSize = 32 * Screen.height / 480;
		myCoinText.fontSize = 32 * Screen.height / 480;
		myCloseCallText.fontSize = 32 * Screen.height / 480;
		mySpeedText.fontSize = 32 * Screen.height / 480;
		myCoinText.text = "Coins : " + myFinalCoins;
		myFrameCount = 0;
		lastzPosFinalCar = 0;
		// The second terrain copy is moved to z 500. Update then leapfrogs the two copies forward
		// to keep road ahead of the car.
		myFinalTerrain1 = (GameObject)Instantiate(myTerrain);
		myFinalTerrain2 = (GameObject)Instantiate(myTerrain);
		Vector3 terrainPos = myFinalTerrain2.transform.position;
		terrainPos.z = 500;
		myFinalTerrain2.transform.position = terrainPos;
		int selectedCar;
		// This index into myCar is read from PlayerPrefs. GetInt returns 0 when the key is absent,
		// so the first car is used by default.
		selectedCar = PlayerPrefs.GetInt("mySelectedCar");
		myFinalCar = (GameObject)Instantiate(myCar[selectedCar]);
		myFinalCar.transform.position = new Vector3(230, 1, 15);
		// The instruction overlay stays semi-transparent until Update sets its alpha to 0 at frame
		// 60.
		myInstruction.color = new Color(0.5f, 0.5f, 0.5f, 0.4f);
	}

	public virtual void OnGUI()
	{
		// Buttons are laid out for a 768 by 1024 reference screen and scaled per axis. On a
		// 768-wide screen the pause button starts at x 640 and is 256 wide.
		float bw = 768.0f;
		float bh = 1024.0f;
		Vector3 factors = new Vector3(0, 0, 0);
		factors.x = Screen.width / bw;
		factors.y = Screen.height / bh;
		float pauseBtnRealX = Screen.width - 128 * factors.x;
		float pauseBtnRealY = 0;
		float pauseBtnRealSizeX = 256 * factors.x;
		float pauseBtnRealSizeY = 256 * factors.y;
		float resumeBtnRealX = Screen.width - 128 * factors.x;
		float resumeBtnRealY = 0;
		float resumeBtnRealSizeX = 256 * factors.x;
		float resumeBtnRealSizeY = 256 * factors.y;
		float menuBtnRealX = Screen.width - 256 * factors.x;
		float menuBtnRealY = 0;
		float menuBtnRealSizeX = 256 * factors.x;
		float menuBtnRealSizeY = 256 * factors.y;
		// These buttons exist only while isGameOver is positive. The results screen uses its own
		// world-space button colliders instead.
		if (isGameOver > 0)
		{
			if (!isGamePaused)
			{
				if (GUI.Button(new Rect(pauseBtnRealX, pauseBtnRealY, pauseBtnRealSizeX, pauseBtnRealSizeY), pauseBtnTexture, "none"))
				{
					// Time.timeScale 0 stops physics and time-based motion, while isGamePaused
					// makes Update skip all of its work.
					Time.timeScale = 0;
					isGamePaused = true;
				}
			}
			else
			{
				if (GUI.Button(new Rect(resumeBtnRealX, resumeBtnRealY, resumeBtnRealSizeX, resumeBtnRealSizeY), resumeBtnTexture, "none"))
				{
					Time.timeScale = 1;
					isGamePaused = false;
				}
				if (GUI.Button(new Rect(menuBtnRealX, menuBtnRealY, menuBtnRealSizeX, menuBtnRealSizeY), menuBtnTexture, "none"))
				{
					// timeScale is global and outlives the scene load. It must be restored here,
					// or the next scene would start with time stopped.
					Time.timeScale = 1;
					Application.LoadLevel("homePage");
				}
			}
		}
	}

	/// <summary>
	/// isGameOver counts down: 1 means playing, it drops to 0 on the frame the last life is lost,
	/// at 0 or below it shows the results overlay, and below 0 the car is destroyed.
	/// </summary>
	public virtual void Update()
	{
		// Lane centre x positions. Enemies spawn at these values truncated to int (236, 232, 225,
		// 228), and the scoring band from 224 to 237 spans all of them.
		float laneX1 = 236.2635f;
		float laneX2 = 232.4798f;
		float laneX3 = 225.5809f;
		float laneX4 = 228.8104f;
		if (!isGamePaused)
		{
			// This runs on every unpaused frame, not by elapsed seconds, so the arcade timer
			// follows the frame count.
			totalTime--;
			Ray toch;
			RaycastHit hit;
			// Results overlay. myScore / 10 is integer division before Mathf.Round, so a score of
			// 137 converts to 13 coins.
			if (isGameOver <= 0)
			{
				((TextMesh)uiScoreTally.GetComponent(typeof(TextMesh))).text = "score : " + myScore + " ~~~> Coins : " + Mathf.Round(myScore / 10);
				((TextMesh)uiCoinMission.GetComponent(typeof(TextMesh))).text = "Total Coin got in this Mission : " + (myFinalCoins - oldCoinValue + Mathf.Round(myScore / 10));
				((TextMesh)uiCloseOT.GetComponent(typeof(TextMesh))).text = "close Over Take : " + closeCallNum + " ~~~> Coins : " + (myFinalCoins - oldCoinValue);
				((TextMesh)uiCoinTotal.GetComponent(typeof(TextMesh))).text = "Available Coin Balance : " + (myFinalCoins + Mathf.Round(myScore / 10));
				// Slides the results panel up by 0.1 per frame until its local y reaches 0.
				if (uiLayer.transform.localPosition.y < 0)
				{
					Vector3 uiLayerPos = uiLayer.transform.localPosition;
					uiLayerPos.y += 0.1f;
					uiLayer.transform.localPosition = uiLayerPos;
				}
				Vector3 closeCallPos = myCloseCallText.transform.position;
				// Puts the close-call text far outside the screen so it stays hidden during the
				// results.
				closeCallPos.y = -22;
				myCloseCallText.transform.position = closeCallPos;
				// The converted balance is written on every frame of the results screen. It is
				// explicitly saved with PlayerPrefs.Save only when a button is touched.
				PlayerPrefs.SetInt("myFinalCoins", (int)(myFinalCoins + Mathf.Round(myScore / 10)));
				if (Input.GetMouseButton(0))
				{
					toch = Camera.main.ScreenPointToRay(Input.mousePosition);
					hit = new RaycastHit();
					// Menu is tested before replay, so a ray that hits both colliders goes to the
					// home page.
					if (uiMenuBtn.collider.Raycast(toch, out hit, 500.0f))
					{
						PlayerPrefs.Save();
						Application.LoadLevel("homePage");
					}
					else if (uiReplayBtn.collider.Raycast(toch, out hit, 500.0f))
					{
						PlayerPrefs.Save();
						Application.LoadLevel("playScene");
					}
				}
			}
			if (isGameOver >= 0)
			{
				// Hides the instruction overlay once 60 frames of play have passed.
				if (myFrameCount == 60)
					myInstruction.color = new Color(0.5f, 0.5f, 0.5f, 0);
				if (!isArcadeGame)
				{
					myLifeText.text = "Life : " + totalLife;
					// Once lives reach 0, isGameOver goes from 1 to 0 and then negative, so the
					// results show from the next frame and the car is destroyed once it is negative.
					if (totalLife <= 0)
						isGameOver--;
					else
						isGameOver = 1;
				}
				else
				{
					// Arcade mode ends on time. isGameOver jumps straight to -1, so the results
					// and the removal of the car both start on the next frame.
					if (totalTime <= 0)
					{
						isGameOver = -1;
						totalTime = 0;
					}
					myLifeText.text = "Time : " + Mathf.Round(totalTime / 1800) + " : " + Mathf.Round(totalTime / 30 % 60);
				}
				myFrameCount++;
				myScoreText.text = "Score : " + myScore;
				if (myFrameCount % 3 == 0)
					mySpeedText.text = "Speed : " + CarControllerScript.currentSpeed;
				// Scoring needs the car inside the lane band and faster than 150. Each speed tier
				// adds to the base point, so a speed of 260 gives 1 + 3 = 4 points per frame and
				// shows (4X).
				if (myFinalCar.transform.position.x > 224)
				{
					if (myFinalCar.transform.position.x < 237 && CarControllerScript.currentSpeed > 150)
					{
						myScore++;
						if (CarControllerScript.currentSpeed > 270)
						{
							myScore = myScore + 4;
							myScoreText.text = myScoreText.text + "(5X)";
						}
						else if (CarControllerScript.currentSpeed > 250)
						{
							myScore = myScore + 3;
							myScoreText.text = myScoreText.text + "(4X)";
						}
						else if (CarControllerScript.currentSpeed > 230)
						{
							myScore = myScore + 2;
							myScoreText.text = myScoreText.text + "(3X)";
						}
						else if (CarControllerScript.currentSpeed > 210)
						{
							myScore = myScore + 1;
							myScoreText.text = myScoreText.text + "(2X)";
						}
					}
				}
				// Mouse y counts from the bottom of the screen. Holding the upper half raises the
				// top speed to 300, holding the lower half drops it to 100, and no touch leaves it
				// at 200.
				if (Input.GetMouseButton(0))
				{
					if (Input.mousePosition.y >= (Screen.height * 0.5f))
						CarControllerScript.topSpeed = 300;
					else
						CarControllerScript.topSpeed = 100;
				}
				else
					CarControllerScript.topSpeed = 200;
				// Spawning needs the car moving forward faster than 90. lastzPosFinalCar is
				// updated on every such frame, but cars spawn only on frames that are multiples of
				// 45, placed 220 units ahead of the player.
				if (lastzPosFinalCar < myFinalCar.transform.position.z && CarControllerScript.currentSpeed > 90)
				{
					if (myFrameCount % 45 == 0)
					{
						int[] carPosArr = new int[4] {(int)laneX1, (int)laneX2, (int)laneX3, (int)laneX4};
						// Random.Range with ints excludes the maximum, so these pick any of the four
						// lanes and any enemy prefab.
						int randomCarPosIndex = Random.Range(0, 4);
						GameObject enemayCarInst;
						enemayCarInst = (GameObject)Instantiate(myEnemyArr[Random.Range(0, myEnemyArr.Length)]);
						Vector3 enemyPos = enemayCarInst.transform.position;
						enemyPos.z = myFinalCar.transform.position.z + 220;
						enemyPos.x = carPosArr[randomCarPosIndex];
						enemyPos.y = 1.5f;
						enemayCarInst.transform.position = enemyPos;
						enemyArrList.Add(enemayCarInst);
						enemyArrXPosList.Add(enemayCarInst.transform.position.x);
						// In a two-way game, cars in the lanes below x=230 are flagged to face the player.
						if (!isOneWayGame)
						{
							if (enemayCarInst.transform.position.x < 230)
							{
								Quaternion enemyRot = enemayCarInst.transform.localRotation;
								enemyRot.y = 180;
								enemayCarInst.transform.localRotation = enemyRot;
							}
						}
						MonoBehaviour.print("isOneWayGame" + isOneWayGame);
						// A second car joins on every spawn frame except multiples of 240. Because
						// spawns only happen on multiples of 45, a single car appears only on
						// every 720th frame.
						if (myFrameCount % 240 != 0)
						{
							// Shifting the index by two with wrap pairs lane 0 with lane 2 and
							// lane 1 with lane 3. This means the second car never shares the first
							// car's lane.
							randomCarPosIndex = randomCarPosIndex + 2;
							if (randomCarPosIndex == 4)
								randomCarPosIndex = 0;
							if (randomCarPosIndex == 5)
								randomCarPosIndex = 1;
							GameObject enemayCarInst1;
							enemayCarInst1 = (GameObject)Instantiate(myEnemyArr[Random.Range(0, myEnemyArr.Length)]);
							Vector3 enemyPos1 = enemayCarInst1.transform.position;
							enemyPos1.z = myFinalCar.transform.position.z + 220;
							enemyPos1.x = carPosArr[randomCarPosIndex];
							enemyPos1.y = 1.5f;
							enemayCarInst1.transform.position = enemyPos1;
							enemyArrList.Add(enemayCarInst1);
							if (!isOneWayGame)
							{
								if (enemayCarInst1.transform.position.x < 230)
								{
									Quaternion enemyRot1 = enemayCarInst1.transform.localRotation;
									enemyRot1.y = 180;
									enemayCarInst1.transform.localRotation = enemyRot1;
								}
							}
							enemyArrXPosList.Add(enemayCarInst1.transform.position.x);
						}
					}
					lastzPosFinalCar = myFinalCar.transform.position.z;
				}
				if (myFinalTerrain1.transform.position.z < myFinalCar.transform.position.z - 650)
				{
					Vector3 terrainPos1 = myFinalTerrain1.transform.position;
					terrainPos1.z = myFinalTerrain2.transform.position.z + 500;
					myFinalTerrain1.transform.position = terrainPos1;
				}
				if (myFinalTerrain2.transform.position.z < myFinalCar.transform.position.z - 650)
				{
					Vector3 terrainPos2 = myFinalTerrain2.transform.position;
					terrainPos2.z = myFinalTerrain1.transform.position.z + 500;
					myFinalTerrain2.transform.position = terrainPos2;
				}
				myCameraObject.transform.position = myFinalCar.transform.position;
				Vector3 cameraObjectPos = myCameraObject.transform.position;
				cameraObjectPos.z = cameraObjectPos.z + 5;
				myCameraObject.transform.position = cameraObjectPos;
				Vector3 cameraPos = myCamera.transform.position;
				cameraPos.z = myFinalCar.transform.position.z - 14;
				cameraPos.y = myFinalCar.transform.position.y + 8;
				myCamera.transform.position = cameraPos;
				int i;
				int k;
				float enemyCarXPosDif;
				Vector3 enemyCarEuler;
				Quaternion enemyCarRotation;
				GameObject enemayArrCar;
				GameObject enemayArrCar1;
				// Each pair of enemies closer than 4 units is split up. The car ahead gets a top
				// speed of 55 to 99 and the car behind gets 30 to 44, because int Random.Range
				// excludes its maximum. Both orders of each pair are visited, so the speeds are
				// re-rolled twice per frame.
				for (i = 0; i < enemyArrList.Count; i++)
				{
					enemayArrCar = enemyArrList[i] as GameObject;
					for (k = 0; k < enemyArrList.Count; k++)
					{
						if (i != k)
						{
							enemayArrCar1 = enemyArrList[k] as GameObject;
							if (Vector3.Distance(enemayArrCar.transform.position, enemayArrCar1.transform.position) <= 4)
							{
								if (enemayArrCar.transform.position.z > enemayArrCar1.transform.position.z)
								{
									((CarControllerScriptenemy)enemayArrCar.GetComponent(typeof(CarControllerScriptenemy))).topSpeed = Random.Range(55, 100);
									((CarControllerScriptenemy)enemayArrCar1.GetComponent(typeof(CarControllerScriptenemy))).topSpeed = Random.Range(30, 45);
								}
								else
								{
									((CarControllerScriptenemy)enemayArrCar.GetComponent(typeof(CarControllerScriptenemy))).topSpeed = Random.Range(30, 45);
									((CarControllerScriptenemy)enemayArrCar1.GetComponent(typeof(CarControllerScriptenemy))).topSpeed = Random.Range(55, 100);
								}
							}
						}
					}
					// A close call pays myConstantCloseCall × 3 coins, capped at 15, so a chain
					// pays 3, 6, 9, 12, 15, 15 and so on. Retagging the car to enemy1 stops it
					// from paying again.
					if (enemayArrCar.tag == "enemy")
					{
						if (Vector3.Distance(enemayArrCar.transform.position, myFinalCar.transform.position) <= 4)
						{
							int closeOTScoreBonous;
							closeOTScoreBonous = myConstantCloseCall * 3;
							if (closeOTScoreBonous > 15)
								closeOTScoreBonous = 15;
							myCloseCallText.text = "Close Over Take +" + closeOTScoreBonous + " Coins";
							myFinalCoins = myFinalCoins + closeOTScoreBonous;
							myCoinText.text = "Coins : " + myFinalCoins;
							if (myConstantCloseCallCounter < 140)
							{
								Vector3 closeCallTextPos = myCloseCallText.transform.position;
								closeCallTextPos.y = 0.5f;
								myCloseCallText.transform.position = closeCallTextPos;
								closeCallNum++;
								myConstantCloseCall++;
							}
							// Restarts the 90-frame window. If no further close call comes before
							// the counter reaches 0, the chain resets to 1 at the end of Update.
							myConstantCloseCallCounter = 90;
							enemayArrCar.tag = "enemy1";
						}
					}
					// Pushes the car back to its spawn x by the difference. For example, a car
					// spawned at 228 that drifted to 229.3 moves by -1.3. Its facing is also set
					// through the rigidbody: 180 degrees for lanes below 230 in a two-way game,
					// otherwise 0.
					if (enemayArrCar.tag == "enemy" || enemayArrCar.tag == "enemy1")
					{
						enemyCarXPosDif = (float)enemyArrXPosList[i];
						enemyCarXPosDif = -enemayArrCar.transform.position.x + enemyCarXPosDif;
						Vector3 enemyCarXPosVector;
						enemyCarXPosVector = new Vector3(enemyCarXPosDif, 0, 0);
						enemayArrCar.rigidbody.MovePosition(enemayArrCar.rigidbody.position + enemyCarXPosVector);
						enemyCarEuler = new Vector3();
						if (enemayArrCar.transform.position.x < 230)
						{
							if (isOneWayGame == false)
								enemyCarEuler = new Vector3(0, 180, 0);
							else
								enemyCarEuler = new Vector3(0, 0, 0);
						}
						else
							enemyCarEuler = new Vector3(0, 0, 0);
						enemyCarRotation = Quaternion.Euler(enemyCarEuler);
						enemayArrCar.rigidbody.MoveRotation(enemyCarRotation);
					}
					// Cars more than 15 units behind the player are removed from both lists and
					// destroyed. i-- makes the loop revisit the index that the next car has
					// shifted into.
					if (enemayArrCar.transform.position.z < myFinalCar.transform.position.z - 15)
					{
						enemyArrList.RemoveAt(i);
						enemyArrXPosList.RemoveAt(i);
						Destroy(enemayArrCar);
						i--;
					}
				}
				myConstantCloseCallCounter--;
				// The close-call text drifts up 0.005 per frame from 0.5. Once it passes 0.75 it
				// jumps to y 2, outside the 0 to 1 viewport range that GUIText positions use,
				// which hides it.
				Vector3 closeCallFloatPos = myCloseCallText.transform.position;
				closeCallFloatPos.y = closeCallFloatPos.y + 0.005f;
				myCloseCallText.transform.position = closeCallFloatPos;
				if (myCloseCallText.transform.position.y > 0.75f)
				{
					closeCallFloatPos.y = 2;
					myCloseCallText.transform.position = closeCallFloatPos;
				}
				if (myConstantCloseCallCounter <= 0)
					myConstantCloseCall = 1;
			}
			else
			{
				// After destruction, Unity's overloaded null check treats the car as null. As a
				// result, Destroy is called only once after isGameOver goes negative.
				if (myFinalCar != null)
					Destroy(myFinalCar);
			}
		}
	}

	public playScene() {
		totalTime = 3600;
	}
	public virtual void Main()
	{
		// Sets the target frame rate to 30, the rate that the frame-counted timer display assumes.
		Application.targetFrameRate = 30;
	}
}
