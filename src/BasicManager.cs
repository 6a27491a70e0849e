/*
 * Steers an orbiting camera by moving a shared desiredCameraTargetPosition and easing the
 * cameraTarget object toward it every LateUpdate. Keyboard input, mouse drags near the screen
 * edges, a selected SceneItem and goToPano all write that desired position, and selection also
 * asks the CameraOrbiter to zoom. LateUpdate shows or hides a selected Site's massing items
 * depending on the camera's distance from it. Drag state lives in draggingMode and is mirrored to
 * the camera through SendMessage, so every start call must be paired with the matching stop call
 * on mouse release.
 */
using System;
using UnityEngine;

[Serializable]
public class BasicManager : MonoBehaviour
{
	public float speed = 25.0f;
	public Camera currentCamera;
	public CameraOrbiter orbiter;

	public GameObject cameraTarget;

	public Vector3 desiredCameraTargetPosition;

	public UILabel itemLabel;

	/// <summary>
	/// Records which drag began on mouse down so that mouse up calls the matching stop method; None
	/// means no drag is active.
	/// </summary>
	private Dragging draggingMode = Dragging.None;

	
	public float fwdSpeed = 2.0f;
	
	public AudioClip[] clips;
	/// <summary>
	/// Index into clips used by goToPano; it is advanced after each play and wrapped back to 0 once
	/// it passes 4.
	/// </summary>
	public int currentClip = 0;

	public GameObject selectedSite;
	
	/// <summary>
	/// Starting the desired position at the target's current position keeps the first Lerp from
	/// jumping; the orbiter is fetched from the camera, replacing any value set in the inspector.
	/// </summary>
	public virtual void  Start (){
		desiredCameraTargetPosition = cameraTarget.transform.position;
		orbiter = currentCamera.gameObject.GetComponent<CameraOrbiter>();
	}
	
	public virtual void  FixedUpdate (){		
	}
	
	public virtual void overItem( SceneItem si ){
		itemLabel.text = si.title;
		itemLabel.gameObject.SetActive(true);
	}
	
	public virtual void leftItem( SceneItem si ){
		itemLabel.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// The Site is looked for on the item's parent, then on the grandparent. The zoom radius is
	/// gotoRadius unless the camera is already closer: with gotoRadius 40 and a distance of 25, the
	/// radius is 25, so selecting never pulls the camera further out.
	/// </summary>
	public virtual void selectItem( SceneItem si ){
		selectedSite = si.transform.parent.gameObject;
		Site _site = selectedSite.GetComponent<Site>();
		if( _site == null){
			selectedSite = selectedSite.transform.parent.gameObject;
			_site = selectedSite.GetComponent<Site>();
		}

		itemLabel.gameObject.SetActive(true);
		itemLabel.text = si.title;
		desiredCameraTargetPosition = si.gameObject.transform.position + new Vector3(0, _site.centerHgt, 0);
		
		float curRadius = _site.gotoRadius;
		float curdistance = Vector3.Distance( desiredCameraTargetPosition, orbiter.gameObject.transform.position );
		if( curdistance < _site.gotoRadius){
			curRadius = curdistance;
		}
		
		orbiter.zoomTo (desiredCameraTargetPosition, curRadius, 30);
	}

	public virtual void LateUpdate (){
		if( selectedSite!= null){
			float currCamDistance = Vector3.Distance(orbiter.gameObject.transform.position, selectedSite.transform.position);
			Site _site = selectedSite.GetComponent<Site>();
			if(_site != null){
				
				// A camera closer than xrayDistance hides the site's massing items; at that
				// distance or farther they are shown again.
				if(currCamDistance < _site.xrayDistance){
					_site.showSiteMassingItems(false);
				} else {
					_site.showSiteMassingItems(true);
				}
				
			}
		}
		
        float tmpTranslateY = Input.GetAxis("Horizontal") * speed * Time.deltaTime;
		float tmpTranslateX = Input.GetAxis("Vertical") * speed * Time.deltaTime;
		
		// Horizontal vector from the camera to the target with height zeroed; dirSide turns it 90
		// degrees about Y, so (0,0,10) becomes (-10,0,0).
		Vector3 dirBack = new Vector3(cameraTarget.transform.position.x, 0, cameraTarget.transform.position.z) - new Vector3(currentCamera.transform.position.x, 0, currentCamera.transform.position.z);
		Vector3 dirSide = new Vector3 (-dirBack.z, 0, dirBack.x);
		
		desiredCameraTargetPosition -=  fwdSpeed * dirSide.normalized * tmpTranslateY;
		
		// Releases are handled before presses so that a previous drag ends before a new one can
		// start in the same frame.
		if( Input.GetMouseButtonUp(0) ){
			if( draggingMode == Dragging.View){
				stopDraggingView();
			} else if(draggingMode == Dragging.CameraTarget){
				stopDraggingCameraTarget();
			}
		}

		if( Input.GetMouseButtonDown (0) ){
			// A press within 50 pixels of the left or right screen edge drags the camera target;
			// anywhere else it drags the view.
			if( (Input.mousePosition.x < 50) || ( Input.mousePosition.x > (Screen.width - 50) ) ){
				startDraggingCameraTarget();
			} else {
				startDraggingView();
			}
		}
		
		
		// Deltas are divided by screen width so that the same swipe fraction moves the same amount
		// on any screen; only the X delta is applied, and it is subtracted from the desired X.
		if( draggingMode == Dragging.CameraTarget){
			Touch tmpTouch;
			float dragX;
			float dragY;
			
			if(Input.touchCount == 1){
				tmpTouch = Input.GetTouch(0);
				dragX = 500.0f / Screen.width * tmpTouch.deltaPosition.x;
				dragY = 500.0f / Screen.width * tmpTouch.deltaPosition.y;
			} else {
				dragX = 10000.0f / Screen.width * Input.GetAxis("Mouse X");
				dragY = 10000.0f / Screen.width * Input.GetAxis("Mouse Y");
			}
			
			desiredCameraTargetPosition.x = desiredCameraTargetPosition.x - dragX;
		}
		

		// Moves a fraction of 8 times deltaTime of the remaining gap each frame, about 0.13 at 60
		// frames per second.
		cameraTarget.transform.position = Vector3.Lerp ( cameraTarget.transform.position, desiredCameraTargetPosition, 8.0f * Time.deltaTime );
	}
	
	public virtual void startDraggingCameraTarget(){	
		draggingMode = Dragging.CameraTarget;
		currentCamera.SendMessage("startDraggingView");
	}
	
	public virtual void stopDraggingCameraTarget(){
		draggingMode = Dragging.None;
		
		// Snaps the target to X 150 or X 0, whichever side of 75 it was released on.
		if ( cameraTarget.transform.position.x > 75){
			desiredCameraTargetPosition = new Vector3(150.0f, 0, 0);
		} else {
			desiredCameraTargetPosition = new Vector3(0.0f, 0, 0);
		}
		currentCamera.SendMessage("stopDraggingView");
		
	}

	/// <summary>
	/// Zooms to the panorama's position and plays the next clip at volume 0.4; the index cycles
	/// through 0 to 4, so clips needs at least five entries.
	/// </summary>
	public virtual void goToPano(PanoNode pano){
		desiredCameraTargetPosition = pano.transform.position;

		orbiter.zoomTo(desiredCameraTargetPosition);
		
		audio.volume = 0.4f;
		audio.clip = clips[currentClip];
        	audio.Play();
		
		currentClip++;

		if(currentClip > 4){
			currentClip = 0;
		}
	}
	
	public virtual void startDraggingView(){
		draggingMode = Dragging.View;
		currentCamera.SendMessage("startDraggingView");
	}
	
	public virtual void stopDraggingView(){
		draggingMode = Dragging.None;
		currentCamera.SendMessage("stopDraggingView");
	}

}
