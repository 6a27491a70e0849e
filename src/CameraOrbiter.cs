using System;
using UnityEngine;


[Serializable]
public class CameraOrbiter : MonoBehaviour {
	public GameObject target;

	// Yaw, pitch and distance of the camera around its target.
	public float alpha = 0;
	public float desiredAlpha = 0;

	public float beta = 30;
	public float desiredBeta = 30;

	public float radius = 300;
	public float desiredRadius = 300;

	public bool isDraggingView = false;

	public float lerpFactor = 4;

	public virtual void  LateUpdate (){
		if(isDraggingView){
			float dragX;
			float dragY;

			if(Input.touchCount == 1){
				Touch tmpTouch = Input.GetTouch(0);
				dragX = 500.0f / Screen.width * tmpTouch.deltaPosition.x;
				dragY = 500.0f / Screen.width * tmpTouch.deltaPosition.y;
			} else {
				dragX = 10000.0f / Screen.width * Input.GetAxis("Mouse X");
				dragY = 10000.0f / Screen.width * Input.GetAxis("Mouse Y");
			}

			desiredAlpha += dragX;
			desiredBeta = Mathf.Clamp( desiredBeta - dragY, -89, 89);
		}

		alpha = Mathf.Lerp ( alpha, desiredAlpha, lerpFactor * Time.deltaTime );
		beta = Mathf.Lerp ( beta, desiredBeta, lerpFactor * Time.deltaTime );
		radius = Mathf.Lerp ( radius, desiredRadius, lerpFactor * Time.deltaTime );

		// The camera sits radius back along its own view direction, so it always faces the target.
		transform.rotation = Quaternion.Euler(beta, alpha, 0);
		transform.position = target.transform.position - transform.rotation * new Vector3(0, 0, radius);
	}

	// The managers move the target to position; the orbit eases to the radius and pitch angle.
	public virtual void zoomTo(Vector3 position, float newRadius, float angle){
		desiredRadius = newRadius;
		desiredBeta = angle;
	}

	// Eases into the target, e.g. into a panorama at position.
	public virtual void zoomTo(Vector3 position){
		desiredRadius = 0;
	}

	public virtual void setCameraProjection(CameraProjection projection){
		camera.orthographic = projection != CameraProjection.Persp;
		switch(projection){
			case CameraProjection.Plan:
				desiredBeta = 90;
				break;
			case CameraProjection.Lateral:
				desiredAlpha = 90;
				desiredBeta = 0;
				break;
			case CameraProjection.Transverse:
				desiredAlpha = 0;
				desiredBeta = 0;
				break;
			case CameraProjection.Axonometric:
				desiredAlpha = 45;
				desiredBeta = 45;
				break;
		}
	}

	public virtual void startDraggingView(){
		isDraggingView = true;
	}

	public virtual void stopDraggingView(){
		isDraggingView = false;
	}

}
