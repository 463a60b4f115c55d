/*
 * Shared score and helper power, read and changed by other components.
 */
using UnityEngine;

//ゲーム中のオブジェクトで共有するパラメータ
public class GameParameter : MonoBehaviour {

	public int UserScore;			//ユーザのスコア
	public Vector3 UserHelperPower;	//ユーザヘルパーの力

}
