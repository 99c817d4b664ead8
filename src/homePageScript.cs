/*
 * Main menu that turns a tap on one of four 3D buttons into a scene change, setting the static
 * arcade flag on playScene before gameplay loads.
 */
using UnityEngine;

[System.Serializable]
public class homePageScript : MonoBehaviour
{

	public  GameObject arcadeBtn;
	public  GameObject normalBtn;
	public  GameObject garageBtn;
	public  GameObject storeBtn;
	public virtual void  Start (){

	}
	public virtual void  Update (){

		if( Input.GetMouseButtonDown(0)){
			Ray ray =Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = new RaycastHit();

			// These are separate ifs, not else-ifs, so every button whose collider the ray hits
			// within 500 units acts on one click.
			if( arcadeBtn.collider.Raycast(ray,out hit,500)   )
			{
				playScene.isArcadeGame = true;
				Application.LoadLevel("waySelect");
			}

			if( normalBtn.collider.Raycast(ray,out hit,500)   )
			{
				playScene.isArcadeGame = false;
				Application.LoadLevel("waySelect");
			}
			if( garageBtn.collider.Raycast(ray,out hit,500)   )
				Application.LoadLevel("garage");
			if( storeBtn.collider.Raycast(ray,out hit,500)   )
				Application.LoadLevel("iapScene");
		}
	}
	public virtual void  Main (){

	}
}
