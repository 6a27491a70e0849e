using UnityEngine;


[System.Serializable]
public class SceneChange : MonoBehaviour {
	
	// name of scene to load upon click
	public  string levelName;
	
	// When game loads:
	public void  Start (){
	}
	
	// When you click on this thing
	public void  OnClick () {
		// levelName must match a scene that is included in the build.
		Application.LoadLevel(levelName);
	}
	public void  Main (){}
}
