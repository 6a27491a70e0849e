/*
 * Empty serializable class with only a parameterless constructor.
 */
using UnityEngine;



[System.Serializable]
public class RennevelModel {

	public RennevelModel() {
	}
}
