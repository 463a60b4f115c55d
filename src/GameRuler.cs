/*
 * Ends a turn: adds the spawner's count of fallen pins to the shared score, has the spawner set
 * the pins again, then puts the ball back, stopped, where Start recorded it.
 */
using UnityEngine;

//ゲーム進行のルール
public class GameRuler : MonoBehaviour {

	[SerializeField]
	private pinSpawner spawner;				//ピンの配置
	[SerializeField]
	private GameParameter gameParameter;	//ゲームパラメータ
	[SerializeField]
	private GameObject ballObj;				//ボールオブジェクト

	private Vector3 ballStartPos;	//投球前のボールの位置

	// Use this for initialization
	void Start () {
		// Recorded on the first frame; NextTurn returns the ball here.
		ballStartPos = ballObj.transform.position;
	}

	//投球が終わったら次の投球の準備をする
	public void NextTurn(){

		//倒れたピンの数をスコアに加える
		gameParameter.UserScore += spawner.GetCollapsedPins();

		//ピンを並べ直す
		spawner.RelocatePin();

		//ボールを止めて元の位置に戻す
		ballObj.transform.position = ballStartPos;
		Rigidbody rigid = ballObj.GetComponent<Rigidbody>();
		rigid.velocity = Vector3.zero;
		rigid.angularVelocity = Vector3.zero;
	}

}
