/*
 * Builds and edits a scene plane showing one ImageObject. generateGeometry makes a unit plane with
 * PlaneGenerator, sizes it from the record, places and turns it, parents it under this object, and
 * starts a coroutine that downloads the image and sets its material. rotate and translate change
 * the transforms and add the same deltas to the stored attributes. updateRelation sends the stored
 * position to the server in a web request.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class ImagePlane : MonoBehaviour {	
	public GameObject modelRoot; 
	public ImageObject imageObject;
	public GameObject planeGameObject;
	
	public string from_entity;
	public string from_id;

	public ImagePlane(){
		
	}
	
	public virtual void  Start (){

	}
	
	public virtual string getName(){
		return "ImagePlane";
	}
	
	public virtual void updateRelation(){
		string url = "http://imagemap.example/api?request=updateRelatedItemFields&testuser_id=YOUR_TEST_USER_ID&from_entity=" + from_entity +"&from_id=" + from_id  +"&to_entity=Image&to_id=" + imageObject.attrs["id"]+"&relationship=drawing&pos_x=" + imageObject.attrs["pos_x"] +"&pos_y=" + imageObject.attrs["pos_y"]+"&pos_z=" + imageObject.attrs["pos_z"];
		
		// The request is started, but its response is never waited for or read.
		new WWW(url);
		

	}
	
	public virtual void rotate(float ang){
		planeGameObject.transform.Rotate(0, ang, 0);
		// Adds the angle to the stored orientation as a string; with no "orien" stored, a first
		// rotation of 15 stores "15".
		imageObject.saveKeyValue("orien", string.Empty + (imageObject.getFloat("orien") + ang));
	}
	
	public virtual void translate(float x, float y, float z){
		
		
		// Moves this object, the plane's parent, while the stored position builds up the same
		// deltas.
		gameObject.transform.Translate(x, y, z);
		
		
		imageObject.saveKeyValue("pos_x", string.Empty + (imageObject.getFloat ("pos_x") + x) );
		imageObject.saveKeyValue("pos_y", string.Empty + (imageObject.getFloat ("pos_y") + y) );
		imageObject.saveKeyValue("pos_z", string.Empty + (imageObject.getFloat ("pos_z") + z) );
	}
	
	public virtual void generateGeometry(){
		
		PlaneGenerator _pg = new PlaneGenerator();
		_pg.axis = imageObject.getAxis();
		planeGameObject = _pg.generate("image " + imageObject.attrs["id"], 1, 1);
		

		
		// Size in scene units is the stored size divided by scale_abs, so a width of 1200 with
		// scale_abs 100 gives 12. The plane was generated at 1 by 1, so localScale sets its size
		// directly.
		float wwidth = imageObject.getFloat("width") / imageObject.getFloat ("scale_abs");
		float hheight = imageObject.getFloat("height") / imageObject.getFloat ("scale_abs");

		string ax = imageObject.getAxis();
		
		Vector3 tmpScale = planeGameObject.transform.localScale;
		
		// The axis picks which two scale components span the plane: X uses z and y, Z uses x and
		// y, and any other value uses x and z.
		switch(ax){
			case "X":
				tmpScale.z = wwidth;
				tmpScale.y = hheight;
				break;
			
			case "Z":
				tmpScale.x = wwidth;
				tmpScale.y = hheight;
				break;
				
			default:
				tmpScale.x = wwidth;
				tmpScale.z = hheight;
				break;
		
		}
		
		planeGameObject.transform.localScale = tmpScale;
					


		
		planeGameObject.transform.Translate(imageObject.getFloat("pos_x"), imageObject.getFloat("pos_y"), imageObject.getFloat("pos_z"));
		planeGameObject.transform.Rotate(0, imageObject.getFloat("orien") , 0);
		
		// A half-transparent placeholder stays until the texture arrives.
		planeGameObject.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
		planeGameObject.renderer.material.shader = Shader.Find("Transparent/Diffuse");
		
		Debug.Log ("--> SETTING IMAGE FOR " + planeGameObject);

        StartCoroutine(setMaterial (planeGameObject));
		
		planeGameObject.transform.parent = gameObject.transform;
		
	}

	/// <summary>
	/// Waits for the download, then chooses an opaque self-illuminated shader for one particular
	/// mimetype value and a cutout shader at alpha 0.6 for all others. The texture is assigned
	/// last.
	/// </summary>
	public virtual IEnumerator setMaterial(GameObject pgo){
		string imgURL = "http://imagemap.example/" + (string)imageObject.attrs["urlLarge"];
		WWW tmpWWW = new WWW(imgURL);

		yield return tmpWWW;

		if("333".Equals(imageObject.attrs["mimetype"])){
			
			pgo.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 1);
			pgo.renderer.material.shader = Shader.Find ("Self-Illumin/Diffuse");
			
		} else {

			pgo.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 0.6f);
			pgo.renderer.material.shader = Shader.Find ("Transparent/Cutout/Diffuse");
		}
		
		pgo.renderer.material.mainTexture = tmpWWW.texture;
	}



	
}
