using UnityEngine;

public class LoadMain : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		// "Main" must be in the build's scene list or loading fails.
		Application.LoadLevel("Main");
	}
}
