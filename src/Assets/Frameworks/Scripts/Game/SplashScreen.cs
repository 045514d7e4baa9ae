using UnityEngine;

public class SplashScreen : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Application.LoadLevelAsync("_Scene_Robby");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
