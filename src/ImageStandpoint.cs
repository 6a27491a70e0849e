using UnityEngine;

[System.Serializable]
public class ImageStandpoint : MonoBehaviour {
	
	// manager to manage this
	public Rennevel manager;
	// Filename of image
	public  string filename;
	// width & height of image
	public float width;
	public  float height ;
	
	
	public void  Start (){
	}
	
	public void  Update (){
	}
	
	/// <summary>
	/// Runs showImage as a coroutine on this component, so disabling or destroying this object
	/// stops the image load partway.
	/// </summary>
	public void  OnClick (){
		Debug.Log( filename+", "+width+", "+height);
		StartCoroutine(manager.showImage(filename,width,height));
	}
	public void  Main (){}
}
