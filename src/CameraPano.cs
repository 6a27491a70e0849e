/*
 * Drives a camera that turns in place, as for a panorama. Update turns mouse, touch and arrow-key
 * input into desired yaw (alpha), pitch (beta) and field of view. FixedUpdate eases the actual
 * angles and field of view toward those targets. Dragging is switched on by startDraggingView and
 * off by stopDraggingView, either from this script's own mouse handling when isIndependent is set
 * or from BasicManager through SendMessage.
 */
using System;
using UnityEngine;


[Serializable]
public class CameraPano : MonoBehaviour {
	public bool isIndependent = true;
	public float keySensitivity = 200.0f;

	public float alpha = 15;
	public float desiredAlpha = 15;

	public float beta = 15;
	public float desiredBeta = 15;

	public float deltaBeta;
	public float deltaBetaRange = 45;
	public float betaRange = 135;
	public float northPoleBeta = 90;

	public float desiredFieldOfView =  60;
	public float maxFieldOfView =  160;
	public float minFieldOfView =  20;

	public bool isDraggingView = false;
	
	public float zoomSensitivity = 1;
	
	public float lerpFactorRotate = 6;
	
	public virtual void  Start (){

	}
	
	public virtual void  Update (){

		if( Input.GetMouseButtonUp(0) && isDraggingView == true){
			stopDraggingView();
		}
		
		if( Input.GetMouseButtonDown(0) ){
			Debug.Log(Input.mousePosition);
			if(isIndependent){
				startDraggingView();
			}
		}
		
		
		float dragX = 0;
		float dragY = 0;
		bool isKeyDown =
			Input.GetKey ("up" )	||  
			Input.GetKey ("down") 	||
		    Input.GetKey ("left") 	|| 
		    Input.GetKey ("right");

		// Reset to a slow easing rate every frame and raised to 4 only while input is turning the
		// view.
		lerpFactorRotate = 2;

		if(Input.touchCount < 2){
			if(isDraggingView || isKeyDown){
				float zoomFactor = 1.0f/60;
				// Turn speed scales with the field of view: 60 degrees gives 1, and 20 degrees
				// gives a third, so drags turn the view less when zoomed in.
				zoomSensitivity = zoomFactor * gameObject.camera.fieldOfView;
				
				Touch tmpTouch;
				
				// A single touch takes priority, then arrow keys, then mouse movement.
				if(Input.touchCount == 1){
					tmpTouch = Input.GetTouch(0);
					dragX = 500.0f / Screen.width * tmpTouch.deltaPosition.x;
					dragY = 500.0f / Screen.width * tmpTouch.deltaPosition.y;
				} else if(isKeyDown){
					dragX = Input.GetAxis("Horizontal") * keySensitivity * Time.deltaTime;
					dragY = Input.GetAxis ("Vertical") * keySensitivity * Time.deltaTime;
				} else {
					
					if( Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0 ){
						dragX = 10000.0f / Screen.width * Input.GetAxis("Mouse X");
						dragY = 10000.0f / Screen.width * Input.GetAxis("Mouse Y");
					}
				}
				
				lerpFactorRotate = 4;
				desiredAlpha += zoomSensitivity * dragX;
				desiredBeta -= zoomSensitivity * dragY;
				
				// Pitch stays within ±89 degrees so the view never tips past straight up or down.
				desiredBeta = Mathf.Clamp( desiredBeta, -89, 89);
			}
		}
		
		
		
		// Pinch zoom compares the fingers' distance now and one frame earlier; spreading them by
		// 20 pixels lowers the desired field of view by 10, which zooms in.
		if (Input.touchCount == 2) {
			Touch touchZero = Input.GetTouch(0);
			Touch touchOne = Input.GetTouch(1);
			
			Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
			Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
			
			float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
			float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;
			
			float deltaMagnitudeDiff = touchDeltaMag - prevTouchDeltaMag;
			
			desiredFieldOfView -= 0.5f * deltaMagnitudeDiff;
		} else {
			
			float scrollWheelMovement = Input.GetAxis("Mouse ScrollWheel");
			if(scrollWheelMovement != 0){
				desiredFieldOfView -= 5 * scrollWheelMovement;
			}
		}
		
		
		// With the defaults this keeps the field of view between 20 and 160 degrees.
		desiredFieldOfView = Mathf.Clamp(desiredFieldOfView, minFieldOfView, maxFieldOfView);
		
	}
	
	public virtual void  FixedUpdate (){
		Camera tmpCamera = gameObject.GetComponent<Camera>();
		
		// Rotation is rebuilt from identity as Euler angles (beta, alpha, 0) each step, so no roll
		// builds up. Inside FixedUpdate, Time.deltaTime returns the fixed timestep.
		transform.rotation = Quaternion.identity;
		
		alpha = Mathf.Lerp ( alpha, desiredAlpha, lerpFactorRotate * Time.deltaTime );
		beta = Mathf.Lerp ( beta, desiredBeta, lerpFactorRotate * Time.deltaTime );
		
		
		transform.Rotate(new Vector3(beta, alpha, 0));
		
		float fovLerpFactor = 4;
		
		// The field of view eases faster, at 12 instead of 4, while the scroll wheel or a pinch is
		// active.
		if(Input.GetAxis("Mouse ScrollWheel") != 0 || Input.touchCount == 2){
			fovLerpFactor = 12;
		}
		
		tmpCamera.fieldOfView = Mathf.Lerp ( tmpCamera.fieldOfView, desiredFieldOfView, fovLerpFactor * Time.deltaTime );
	}
	
	public virtual void startDraggingView(){
		isDraggingView = true;
	}
	
	public virtual void stopDraggingView(){
		isDraggingView = false;
	}

}
