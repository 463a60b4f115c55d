using UnityEngine;

public class RotateViewer : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Turns 1 degree about Y per frame, so the speed depends on the frame rate.
		this.transform.Rotate(new Vector3(0.0f,1.0f,0.0f));
	}

}
