/*
 * Shows one cube panorama as six textured panels. Start finds the BasicManager on the object named
 * Manager. For a nonzero image id without loaded attributes, it then downloads the image's JSON
 * model, wraps it in an ImageObject and fetches the six face textures. activated reloads the faces
 * and hands this node to the manager. Face loading needs imageObject to hold a filename attribute.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


[System.Serializable]
public class PanoNode : MonoBehaviour {

	public  BasicManager manager;
	public  int imageid;
	public  ImageObject imageObject;
	
	public  string sourceURL = "http://images.example/php_utils/cubic_image.php";
	[System.NonSerialized]
	public static int[] sizes = new int[]{256,1024,2048};
	
	
	public  GameObject[] panels = new GameObject[6];
	[System.NonSerialized]
	public static string[] sideNames ={"front","right","back","left","top","bottom"};
	//++++++++++++++++++++++++++++++
	//  MonBehavior functions:
	//++++++++++++++++++++++++++++++
	public  void  Start (){
		GameObject doc = GameObject.Find("Manager");
		manager = doc.GetComponent<BasicManager>();
		
		if(imageid != 0)
		if ( imageObject == null || imageObject.attrs == null){
			StartCoroutine( getImageObjectFromRennevel() );
		}
	}
	public  IEnumerator getImageObjectFromRennevel(){
		string url = "http://images.example/api?request=getModel&entity=Image&id="+imageid;
		 Debug.Log(url);
		var modelWWW = new WWW(url);
		yield return modelWWW;
		
		var attrs = MiniJSON.Json.Deserialize(modelWWW.text) as Dictionary<string, System.Object >;
		Debug.Log(modelWWW.text);
		imageObject = new ImageObject(attrs);
		
		if (imageObject != null ) loadImages(sizes[(int)PanoSize.Icon]);
	}
	
	public  void  loadImages ( int size  ){
		// Each face loads in its own coroutine, so faces can finish in any order. Side number i
		// picks both the URL suffix and panels[i].
		for (int i = 0;i < 6;i++) {
			StartCoroutine( loadImage ( size , i ) );
		}
	}
	
	public  IEnumerator loadImage ( int size  , int sideNum  ){
		Debug.Log( "Loading side: " + sideNum +" at "+ size );
		size = 512;
		string url = ("http://images.example/media/images/"+
			imageObject.attrs["filename"] +"_face_"+size+"_"+sideNum+".jpg");
		var www = new WWW( url );
		yield return  www;
		panels[sideNum].renderer.material.mainTexture = www.texture;
		// Clamping stops filtering from blending opposite texture edges, which would show seams
		// along the cube's edges.
		panels[sideNum].renderer.material.mainTexture.wrapMode = TextureWrapMode.Clamp;
	}
	
	public void Update() {
		
	}
	
	public void activated(){
		loadImages(sizes[(int)PanoSize.Normal]);
		manager.goToPano(this);
	}
	
	public void  Main (){}
}
