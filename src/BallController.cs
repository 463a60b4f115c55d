/*
 * Pushes the ball by adding the shared helper power to its Rigidbody velocity.
 */
using UnityEngine;

public class BallController : MonoBehaviour {

	[SerializeField]
	private GameParameter gameParameter;	//ゲームパラメータ

	//必殺技　ヘルパーの力でボールをピンへ押し出す
	public void ActiveDeathBlow(){
		this.GetComponent<Rigidbody>().velocity += gameParameter.UserHelperPower;
	}

}
