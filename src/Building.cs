/*
 * Holds a building record as a dictionary of attributes and reads numeric values from it by
 * parsing the stored strings.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


[Serializable]
public class Building {
	public Dictionary<string,System.Object> attrs;
	public float width;
	public float height;
	public float scale_abs;

	public Building(){
		
	}
		
	public Building(Dictionary<string,System.Object> attrsDictionary){
		attrs = attrsDictionary;
	}
	
	/// <summary>
	/// Both branches parse the stored string. A missing key throws KeyNotFoundException, and a
	/// value that is not a string fails the cast.
	/// </summary>
	public virtual float getFloat(string key){
		float val = 0;
		switch(key){
		case "beg_year":
			val = float.Parse ((string)attrs[key]);
			break;
					
		default:
			val = float.Parse((string)attrs [key] );
			break;
		}
		return val;
	}
	
	public virtual string toString(){
		string att0 = " id = " + attrs ["id"];
		string att1 = att0 + "\n " + "name = " + attrs ["name"]+ " plan_image_id=" +attrs ["plan_image_id"];
		
		return att1;
	}
	
}
