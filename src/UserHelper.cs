using UnityEngine;

public class UserHelper : MonoBehaviour {

	[SerializeField]
	private GameParameter gameParameter;	//ゲームパラメータ

	// Use this for initialization
	void Start () {
		// Sets a fixed helper force of 100 along Z when the scene starts.
		gameParameter.UserHelperPower = new Vector3(0,0,100);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
