using UnityEngine;

[System.Serializable]
public class Site : MonoBehaviour {
	
	public GameObject[] siteMassingItems;
	
	//xray
	public float xrayDistance = 200;
	public float gotoRadius = 300;
	public float centerHgt = 10;

	public virtual  void  showSiteMassingItems ( bool  state  ){
		// State True  -> Visible( activate )
		// State False -> Invisible ( deactivate)
		foreach (GameObject obj in siteMassingItems) {		
			// An unassigned element in siteMassingItems throws here and stops the remaining items
			// from being toggled.
			obj.SetActive(state);
		}
	}
	public void  Main (){}
}
