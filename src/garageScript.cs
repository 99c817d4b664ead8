/*
 * Runs the garage screen, where the player browses 15 cars, buys them with saved coins and picks
 * one to drive. Coins, ownership flags and the chosen car index live in PlayerPrefs, so they
 * persist between visits and scenes. Start loads these and spawns the current car. Each frame,
 * Update spins the car, shows either Buy or Select for it, and handles taps by casting a ray at
 * each button's collider. Buying opens a confirm box whose Yes and No buttons take priority over
 * the other buttons until it closes.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class garageScript : MonoBehaviour
{

	public  GameObject homeBtn;
	public  GameObject nextBtn;
	public  GameObject prevBtn;
	public  GameObject buyBtn;
	public  GameObject selectBtn;

	/// <summary>
	/// The car prefabs and priceArr share myCarIndex, which next/prev wrap to 0–14, so each needs
	/// at least 15 entries in the same order.
	/// </summary>
	public  GameObject[] myCars;
	public  GameObject myCube;
	public  GameObject myGarageConfirmBox;
	public  GameObject yesBtn;
	public  GameObject noBtn;
	public  GameObject myConfirmText1;
	public  GameObject myConfirmText2;
	public  GUIText myCoinsText;
	public  GUIText myPriceText;

	/// <summary>
	/// Holds boxed ints that buying casts back with (int); Main adds the 15 prices, and they must
	/// be present before Start indexes this list.
	/// </summary>
	public  ArrayList priceArr = new ArrayList();
	public  GameObject myFinalCar;
	public  int myCarIndex;


	public   int myCoins;

	/// <summary>
	/// Changes only the vertical coordinate; the screen hides a control by moving it to y near 110,
	/// far outside the visible range, and shows it by moving it back near 0–1.
	/// </summary>
	private static void SetPositionY(Transform target, float y){
		Vector3 position = target.position;
		position.y = y;
		target.position = position;
	}

	public virtual void  Start (){
		// Scales text against a 480-pixel-high baseline, multiplying before the integer division,
		// e.g. a 960-pixel screen gives 96.
		myCoinsText.fontSize = 48 * Screen.height / 480;
		myPriceText.fontSize = 48 * Screen.height / 480;

		myCoins = PlayerPrefs.GetInt("myFinalCoins");

		myCoinsText.text = "Coins : " + myCoins;

		PlayerPrefs.SetInt("myPurchasedCar0",1);
		if(  PlayerPrefs.GetInt("mySelectedCar") == null ){
			myCarIndex = 0;
			PlayerPrefs.SetInt("mySelectedCar",0);
		}
		else
			myCarIndex = PlayerPrefs.GetInt("mySelectedCar");

		PlayerPrefs.Save();

		CarControllerScript.topSpeed = 0;

		myFinalCar = (GameObject)Instantiate(myCars[myCarIndex]);
		myPriceText.text = "Price : " + priceArr[myCarIndex];
		myFinalCar.transform.position = new Vector3(250.999f,0,251.3754f);

		PlayerPrefs.SetInt("mySelectedCar0",1);

	}
	public virtual void  Update (){

		myCube.transform.Rotate(0,2,0);
		myFinalCar.transform.Rotate(0,2,0);
		myFinalCar.transform.position = new Vector3(250.999f,0.1f,251.3754f);

		// A per-car flag of 0, which is also what GetInt returns for an unset key, means not
		// owned: Buy and the price are shown and Select is hidden; otherwise the reverse.
		if(  PlayerPrefs.GetInt("mySelectedCar" + myCarIndex) == 0  ){
			SetPositionY(buyBtn.transform, 0.86f);
			SetPositionY(myPriceText.transform, 0.71f);
			SetPositionY(selectBtn.transform, 110.86f);
		}
		else{
			SetPositionY(buyBtn.transform, 110.86f);
			SetPositionY(myPriceText.transform, 110.71f);
			SetPositionY(selectBtn.transform, 0.86f);
		}

		// Only the first button in this else-if chain whose collider the ray hits within 500 units
		// is handled per click.
		if( Input.GetMouseButtonDown(0)){
			Ray ray =Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = new RaycastHit();


			if( noBtn.collider.Raycast(ray,out hit,500)   ){
				SetPositionY(myPriceText.transform, 0.71f);
				SetPositionY(nextBtn.transform, -0.8131399f);
				SetPositionY(prevBtn.transform, -0.8131399f);
				SetPositionY(myGarageConfirmBox.transform, 110.47894f);

			} 
			else if( yesBtn.collider.Raycast(ray,out hit,500)   ){
				// Coins are reread from PlayerPrefs before paying, e.g. 15000 coins for the 10000
				// car leaves 5000; the car is flagged owned, saved, and the confirm box closes.
				myCoins =  PlayerPrefs.GetInt("myFinalCoins");
				int myPriceofCar = (int)priceArr[myCarIndex];
				if(  myCoins >=   myPriceofCar){
					myCoins =  myCoins - myPriceofCar ;
					PlayerPrefs.SetInt("myFinalCoins",myCoins);
					PlayerPrefs.SetInt(  "mySelectedCar" +  myCarIndex  , 1);
					PlayerPrefs.Save();
					SetPositionY(myPriceText.transform, 0.71f);
					SetPositionY(nextBtn.transform, -0.8131399f);
					SetPositionY(prevBtn.transform, -0.8131399f);
					SetPositionY(myGarageConfirmBox.transform, 110.47894f);
					myCoinsText.text = "Coins : " + myCoins;

				}
				else{
					// Without enough coins, Yes leads to the coin purchase scene instead.
					Application.LoadLevel("iapScene");
				}
			} 
			else if( nextBtn.collider.Raycast(ray,out hit,500)   ){
				// The shown model is destroyed and the next one spawned; index 14 wraps to 0.
				myCarIndex++;
				Destroy ( myFinalCar );
				if(myCarIndex >  14)
					myCarIndex = 0;
				myPriceText.text = "Price : " + priceArr[myCarIndex];
				myFinalCar = (GameObject)Instantiate(myCars[myCarIndex]);
			} 
			else if( prevBtn.collider.Raycast(ray,out hit,500)   ){
				// Index 0 wraps back to 14.
				myCarIndex--;
				Destroy ( myFinalCar );
				if(myCarIndex <  0)
					myCarIndex = 14;
				myPriceText.text = "Price : " + priceArr[myCarIndex];
				myFinalCar = (GameObject)Instantiate(myCars[myCarIndex]);
			} 
			else if( selectBtn.collider.Raycast(ray,out hit,500)   ){
				// Start reads this index on the next visit to choose which car to spawn.
				PlayerPrefs.SetInt("mySelectedCar",myCarIndex);
				Application.LoadLevel("homePage");
			} 
			else if( buyBtn.collider.Raycast(ray,out hit,500)   ){
				// Shows the confirm box and hides the price and arrows; the message depends on
				// coins, and Yes checks them again.
				SetPositionY(myGarageConfirmBox.transform, 0.478943f);
				SetPositionY(myPriceText.transform, 111);
				SetPositionY(nextBtn.transform, 111);
				SetPositionY(prevBtn.transform, 111);
				myCoins =  PlayerPrefs.GetInt("myFinalCoins");
				int myPriceofCar = (int)priceArr[myCarIndex];
				if(  myCoins >=   myPriceofCar){
					myConfirmText1.GetComponent<TextMesh>().text = "Are you sure?";
					myConfirmText2.GetComponent<TextMesh>().text = "You Want to Buy Me?";
				}
				else{
					myConfirmText1.GetComponent<TextMesh>().text = "Not Enough Coins";
					myConfirmText2.GetComponent<TextMesh>().text = "Wanna Buy Some?";
				}
			} 
			else if( homeBtn.collider.Raycast(ray,out hit,500)   ){
				Application.LoadLevel("homePage");
			}
		}
	}
	public virtual void  Main (){
		priceArr.Add(0);
		priceArr.Add(10000);
		priceArr.Add(12500);
		priceArr.Add(15000);
		priceArr.Add(17500);
		priceArr.Add(20000);
		priceArr.Add(22500);
		priceArr.Add(25000);
		priceArr.Add(27500);
		priceArr.Add(30000);
		priceArr.Add(32500);
		priceArr.Add(35000);
		priceArr.Add(37500);
		priceArr.Add(40000);
		priceArr.Add(60000);
	}
}
