/*
 * Watches a car for collisions with enemies, costing a life outside arcade mode, and disables the
 * last hit enemy's collider while the car keeps standing still.
 */
using UnityEngine;

[System.Serializable]
public class onCarCollide : MonoBehaviour
{
	[System.NonSerialized]
	public static  GameObject lastGameObject;
	public   float lastCarPos;

	public  int myCheck ;
	public virtual void  Start (){

	}
	public virtual void  Update (){

		// When the rounded-up z matches last frame's value for more than 3 frames in a row, e.g. z
		// 10.2 then 10.7 (both 11), the stored enemy's collider is turned off.
		if(lastGameObject != null)
			if( Mathf.Ceil ( transform.position.z)  == Mathf.Ceil(lastCarPos) ){
				myCheck++;
				if(myCheck > 3){
					myCheck = 0;
					lastGameObject.collider.enabled = false;
				}
			}
			else
				myCheck = 0;
		
		lastCarPos = transform.position.z;
	}
	public virtual void  OnCollisionEnter ( Collision other   ){

		// Retagging to "enemy2" keeps the same enemy from counting again on later contacts.
		if ( other.gameObject.tag ==   "enemy"   ||  other.gameObject.tag ==   "enemy1"   ) {
			other.gameObject.tag =   "enemy2"  ;
			lastGameObject = other.gameObject;
			if(! playScene.isArcadeGame)
				playScene.totalLife--;
			playScene.myConstantCloseCall = 1  ;
		}

	}
	public virtual void  Main (){

	}
}
