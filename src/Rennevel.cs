/*
 * Loads two buildings from a web API through a chain of coroutines. createBuilding fetches and
 * parses one building, getDrawings fetches its related images, and createImagePlane builds one
 * ImagePlane per image; for one image id it also places camera station points from plot data.
 * LateUpdate turns mouse presses into either view dragging, forwarded to the camera by
 * SendMessage, or horizontal dragging of the camera target, then eases the target toward
 * desiredCameraTargetPosition. showImage downloads a named image into imageSprite. The coroutines
 * share currentBuilding between them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityScript.Lang;


[System.Serializable]
public class Rennevel : MonoBehaviour {
	
	public Camera currentCamera;
	public GameObject cameraTarget;
	public Vector3 desiredCameraTargetPosition;
	public RennevelModel selectedModel;
	public GameObject[] models;
	
	private Building currentBuilding;
	int building_id;
	
	public int[] ids;
	private Dragging draggingMode;
	public GameObject imageSprite;
	public UIMode currentUIMode;
	
	public void Start() 
	{
		// Each id gets its own object and coroutine, so the two downloads run at the same time and
		// may finish in either order.
		ids = new int[]{1063, 1037};
		currentCamera = Camera.main; // initialize to main camera
		
		GameObject m = null;
		int bid;
		bid = ids[0];
		{
			m = new GameObject( "Rennevel Model "  +  bid );
			StartCoroutine(createBuilding( m, bid ));
		}
		bid = ids[1];
		{
			m = new GameObject( "Rennevel Model "  +  bid );
			StartCoroutine(createBuilding( m, bid ));
		}
		
		// Here m is the second model's object, so only it moves to x = 150. This matches the 150
		// snap point used by stopDraggingCameraTarget.
		Vector3 modelPosition = m.transform.position;
		modelPosition.x = 150;
		m.transform.position = modelPosition;
		
		currentCamera.SendMessage("setCameraProjection", CameraProjection.Persp);
		desiredCameraTargetPosition = cameraTarget.transform.position;
	}
	
	
	public void Update() 
	{
		
	}
	
	
	public void LateUpdate() 
	{
		// The release is handled first, so the current drag ends before any new press picks a
		// mode.
		if( Input.GetMouseButtonUp(0) )
		{
			if( draggingMode==Dragging.View )
				stopDraggingView();
			else if( draggingMode==Dragging.CameraTarget )
				stopDraggingCameraTarget();
			
		}
		
		if( Input.GetMouseButtonDown(0) )
		{
			Debug.Log(Input.mousePosition);
			
			// Presses within 50 px of either screen edge drag the camera target. On a 1024 px
			// screen that means x < 50 or x > 974; anywhere else drags the view.
			if( Input.mousePosition.x<50 || Input.mousePosition.x>Screen.width-50 )
				startDraggingCameraTarget();
			else
				startDraggingView();
		}
		
		if( draggingMode==Dragging.CameraTarget )
		{
			float m = 0;
			float p = 0;
			if( Input.touchCount==1 )
			{  
				Touch t = Input.GetTouch(0);
			    // Touch deltas are in pixels, so a swipe across the full screen width gives 500
			    // units.
			    m = ((500f/Screen.width)*t.deltaPosition.x);
			    p = ((500f/Screen.width)*t.deltaPosition.y); 
				
			}
			else
			{
				// Mouse deltas are scaled to screen width as well, e.g. 1024 px gives a factor of 9.77.
				m = ((10000f/Screen.width)*Input.GetAxis("Mouse X"));
			    p = ((10000f/Screen.width)*Input.GetAxis("Mouse Y"));
			}
			// Subtracting moves the target against the drag direction on x.
			desiredCameraTargetPosition.x -= m;
		}
		
		// Each frame covers a fraction 2·deltaTime of the remaining distance, about 3.3% at 60
		// fps. The target therefore eases toward the desired position instead of jumping.
		cameraTarget.transform.position = Vector3.Lerp( cameraTarget.transform.position, desiredCameraTargetPosition, 2 * Time.deltaTime );
	}
	




	// create building and retrieve images
	public IEnumerator createBuilding(GameObject m, int bid) 
	{
		building_id = bid;
		WWW buildingWWW = new WWW( "http://models.example/api?request=getModel&entity=Building&id="+bid );
		yield return buildingWWW;
		
		
		// The as-cast yields null when the response is not a JSON object, and Building receives
		// that value unchanged.
		Dictionary<string,object> attrs = MiniJSON.Json.Deserialize(buildingWWW.text) as Dictionary<string,object>;
		// Also shared; getDrawings sets it back to its own building before createImagePlane reads
		// its id.
		currentBuilding = new Building( attrs );
		Debug.Log( currentBuilding.toString() );
		
		// The building is passed explicitly, because the other building's coroutine may overwrite
		// currentBuilding before this one resumes.
		StartCoroutine( getDrawings( m, currentBuilding ) );
	}
	
	
	
	// this gets the drawings
	public IEnumerator getDrawings(GameObject m, Building building) 
	{
		object building_id = building.attrs["id"];
		Debug.Log( "http://models.example/api?request=getRelatedItems&from_entity=Building&from_id="+building_id+"&to_entity=Image&relationship=drawing" );
		WWW drawingsWWW = new WWW( "http://models.example/api?request=getRelatedItems&from_entity=Building&from_id="+building_id+"&to_entity=Image&relationship=drawing" );
		yield return drawingsWWW;
		
		// On a failed request no planes are created for this building and nothing retries.
		if( drawingsWWW.error != null )
		{ 
			Debug.Log("  * * * * * * * Drawings Drat!");
		}
		else
		{
			Debug.Log(" * * * * * * HAVE Drawings!! \n " + drawingsWWW.text );
			
			Dictionary<string,object> dict = MiniJSON.Json.Deserialize(drawingsWWW.text) as Dictionary<string,object>;
			List<object> items = dict["items"] as List<object>;
			// StartCoroutine runs createImagePlane up to its first yield at once. That is where it
			// reads currentBuilding's id, so it sees this building.
			currentBuilding = building;
			foreach( object item in items )
			{
				Dictionary<string,object> attrs = item as Dictionary<string, object>;
				Debug.Log( "Have image_object..." );
				
				ImageObject i_o = new ImageObject( attrs );
				Debug.Log( i_o.toString() );
				
				StartCoroutine( createImagePlane( m, i_o ) );
			}
		}
	}
	
	
	
	// show image on position imageSprite
	public IEnumerator showImage( string f, float w, float h )
	{
		// The sprite is shown before the download ends, and its texture is replaced once the yield
		// returns.
		imageSprite.SetActive(true);
		string url = "http://models.example/rennevel/media/buildings/001000/1063/images/700/"+f;
		Debug.Log( url );
		WWW www = new WWW( url );
		yield return www;	
		imageSprite.renderer.material.mainTexture = www.texture;
		imageSprite.renderer.material.mainTexture.wrapMode = TextureWrapMode.Clamp;
		// Size is divided by 5, so 700 by 500 gives a scale of 140 by 100.
		imageSprite.transform.localScale = new Vector3(w/5, h/5, 1);
	}
	

  	
	
	
	// & plots
	public IEnumerator createImagePlane(GameObject p, ImageObject i_o) 
	{
		// Loaded once per image and instantiated once per plot.
		Object cameraStationPoint = Resources.Load("CameraStationPointPrefab");
		
		GameObject m = new GameObject( "ImagePlane" );
		ImagePlane imagePlane = m.AddComponent(typeof(ImagePlane)) as ImagePlane;
		imagePlane.imageObject = i_o;
		imagePlane.from_entity = "Building";
		// The cast requires the building id to be stored as a string.
		imagePlane.from_id = (string)this.currentBuilding.attrs["id"];
		
		imagePlane.generateGeometry();
		
		m.transform.position = p.transform.position;
		m.transform.parent = p.transform;
		
		// z = width, x = height
		float iw = UnityBuiltins.parseFloat(i_o.attrs["width"].ToString());
		float ih = UnityBuiltins.parseFloat(i_o.attrs["height"].ToString());
		float w = 700;
		// Width is fixed at 700 and height keeps the aspect ratio: a 1400 by 1000 image gives h =
		// 500.
		float h = w * (ih/iw);
		
		float pos_x = UnityBuiltins.parseFloat(i_o.attrs["pos_x"].ToString());
		float pos_z = UnityBuiltins.parseFloat(i_o.attrs["pos_x"].ToString());
		
		Debug.Log(" --------))))))))))))))))))------- " + i_o.attrs["id"]);
		// Only this image id gets plots; every other image ends after its plane is set up.
		if( object.Equals(i_o.attrs["id"], "34587") )
	{
		Debug.Log("PLOTTING IMAGES FOR "+i_o.attrs["id"]);
		WWW plotsWWW = new WWW( "http://models.example/api?request=getPlottedImages&id="+i_o.attrs["id"] );
		yield return plotsWWW;
		
		GameObject plots = null;
		if( plotsWWW.error != null )
		{ 
			Debug.Log("  * * * * * * * Plots Drat!");
		}
		else
		{
			// This response is parsed as a top-level JSON array, unlike the other responses, which
			// are objects.
			List<object> items = MiniJSON.Json.Deserialize(plotsWWW.text) as List<object>;
			
			plots = new GameObject( "plots" );
			foreach( object item in items )
			{
				
				Dictionary<string,object> attrs = item as Dictionary<string, object>;
				
				//  place rotations
		        
		        // convert plot from pixels to local geometry units...
		        
				float xloc = UnityBuiltins.parseFloat(attrs["xloc"].ToString());
				float yloc = UnityBuiltins.parseFloat(attrs["yloc"].ToString());
				
				float rot = UnityBuiltins.parseFloat(attrs["rotation"].ToString()) + 90;
				float level = UnityBuiltins.parseFloat(attrs["level"].ToString());
				
				
				// Plot pixels become fractions of the 700-wide scaled image, so xloc 350 gives
				// 0.5.
				float xlocp = xloc/w; 
				float ylocp = yloc/h;
				
				
		        
				GameObject csp = Object.Instantiate(cameraStationPoint, new Vector3(0,0,0), Quaternion.identity) as GameObject;
				
				// adding 90 points us toward the "front" of the model
				Vector3 angles = csp.transform.localEulerAngles;
				angles.y = rot;
				csp.transform.localEulerAngles = angles;
				
				Vector3 position = csp.transform.position;
				// Fractions are scaled by the original size over 10: iw 1400 with 0.5 gives z =
				// 70. Level 1 gives y = 3.
				position.z = iw*xlocp/10;
				position.x = ih*ylocp/10;
				position.y = level*8-5;
				csp.transform.position = position;
				
				// dirty record of attrs... used by imageStandpoint to get filename & dimensions
				csp.transform.parent = plots.transform;
				
				// Finds the component on csp or any of its children. A prefab without one would
				// throw on the next line.
				ImageStandpoint im = csp.GetComponentInChildren<ImageStandpoint>();
				im.manager = this;
				im.filename = (string)attrs["filename"];
				im.width = UnityBuiltins.parseFloat( attrs["width"].ToString() );
				im.height = UnityBuiltins.parseFloat( attrs["height"].ToString() );
			}
		}
		Debug.Log( "PLOTS FINAL TRANSLATION for ["+i_o.attrs["id"] + "] : "+i_o.getFloat("pos_x") );
		if( plots != null )
		{
			// Subtracting ih/20 and iw/20, half of the /10 extents, centres the plot range on the
			// image's position.
			plots.transform.Translate( i_o.getFloat("pos_x")-ih/20, i_o.getFloat("pos_y"), i_o.getFloat("pos_z")-iw/20 );
			// Parenting after the translate keeps each plot's world position.
			plots.transform.parent = p.transform;
		}
	}
	
	}
	
	
	public void startDraggingCameraTarget()
	{
		draggingMode = Dragging.CameraTarget;
	}
	
	
	public void stopDraggingCameraTarget()
	{
		draggingMode = Dragging.None;
		// Snaps to whichever model position, 0 or 150, is nearer, with 75 as the midpoint.
		if( cameraTarget.transform.position.x>75 )
			desiredCameraTargetPosition = new Vector3( 150, 0, 0 );
		else
			desiredCameraTargetPosition = new Vector3( 0, 0, 0 );
	}
	
	
	public void startDraggingView()
	{
		draggingMode = Dragging.View;
		// The camera needs a startDraggingView receiver, or SendMessage reports an error.
		currentCamera.SendMessage( "startDraggingView" );
	}
	
	
	public void stopDraggingView()
	{
		draggingMode = Dragging.None;
		currentCamera.SendMessage( "stopDraggingView" );
	}
}
