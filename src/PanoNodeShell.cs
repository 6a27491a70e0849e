/*
 * Passes a click on this object to its linked PanoNode, which activates that panorama.
 */
using UnityEngine;


[System.Serializable]
public class PanoNodeShell : MonoBehaviour {

	
	public  PanoNode pano;
	
	
	//++++++++++++++++++++++++++++++
	//  MonBehavior functions:
	//++++++++++++++++++++++++++++++
	public void  OnClick (){
		pano.activated();
	}
	
	public void  Main (){}
}
