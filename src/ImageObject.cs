/*
 * Wraps an image record's attribute dictionary, whose numeric values are kept as strings. getFloat
 * parses them, saveKeyValue writes new values back, getAxis reports the plane axis, and serialize
 * logs the dictionary as JSON through MiniJSON.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;


[Serializable]
public class ImageObject {
	public Dictionary<string,System.Object> attrs;
	public float width;
	public float height;
	public float scale_abs;

	public ImageObject(){
		
	}
		
	public ImageObject(Dictionary<string,System.Object> attrsDictionary){
		attrs = attrsDictionary;
	}
	
	public virtual void init(){
		
	}
	
	public virtual void serialize(){
		Debug.Log(Json.Serialize(attrs));
	}
	
	/// <summary>
	/// Adds the key or overwrites it. ImagePlane stores numbers as strings here so that getFloat
	/// can parse them later.
	/// </summary>
	public virtual void saveKeyValue(System.Object key, System.Object val){
		attrs[(string)key] = val;
		Debug.Log("ImageObject::saveFieldValue -> DONE");
	}
	
	public virtual void saveBuildingImageRelation(){
		
	}

	/// <summary>
	/// Returns "Y" when no axis attribute is stored.
	/// </summary>
	public virtual string getAxis(){
		string ax = "Y";

		if( attrs.ContainsKey("axis") ){
			ax = (string)attrs["axis"];
		}

		return ax;
	}
	
	
	/// <summary>
	/// The listed keys must exist or the lookup throws. Any other key returns 0 when absent; for
	/// example, "orien" on a fresh record gives 0.
	/// </summary>
	public virtual float getFloat(string key){
		float val = 0;
		
		switch(key){	
		case "width":
		case "height":
		case "scale_abs":
		case "pos_x":
		case "pos_y":
		case "pos_z":
		case "cen_x":
		case "cen_y":
			val = float.Parse((string)attrs [key] );
			break;
		default:
			if(attrs.ContainsKey(key)){
				val = float.Parse((string)attrs [key] );
			}
			
			break;
		}
		
		return val;
	}
	
	public virtual string toString(){
		string att0 = " id = " + attrs ["id"];
		string att1 = att0 + "\n " + "name = " + attrs ["name"]+ "\n " +"mdeia_folder = "+attrs ["media_folder"];
		string att2 = att1 + "\n " + "mdeia_folder = "+attrs ["media_folder"];
		string att3 = att2 + "\n " + "width = "+attrs ["width"];
		string att5 = att3 + "\n " + "height = "+attrs ["height"];
		string att6 = att5 + "\n " + "pos = "+attrs ["pos_x"] +", "+attrs ["pos_y"] +", "+attrs ["pos_z"];
		// The width-to-height ratio uses float division, so a height of "0" yields infinity or NaN
		// rather than throwing.
		string att7 = att6 + "\n " + "proportion = "+(float.Parse ((string)attrs ["width"] ) / float.Parse ((string)attrs ["height"] ) );
		
		return att7;
	}
	
	
}
