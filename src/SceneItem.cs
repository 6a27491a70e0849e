/*
 * Sends hover and click events from this object to the BasicManager on the object named Manager,
 * which Start looks up.
 */
using UnityEngine;

[System.Serializable]
public class SceneItem : MonoBehaviour {
	
	public string title = "title";
	public BasicManager manager;
	
	
	public void  Start (){
		manager = GameObject.Find("Manager").GetComponent<BasicManager>();
	}
	
	public void  Update (){
	}
	public void  OnHover (object val){
		// A true hover value means the pointer entered; false means it left.
		if ( System.Convert.ToBoolean(val ) )
			manager.overItem(this);
		else
			manager.leftItem(this);
	}
	
	public void  OnClick (){
		manager.selectItem(this);
	}
	public void  Main (){}
}
