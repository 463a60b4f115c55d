/*
 * Tracks whether a pin stands: Update latches it fallen once its up axis tilts past 45 degrees,
 * and FixedPosition stops and uprights it.
 */
using UnityEngine;

//ピン本体　立っているかどうかを管理する
public class pinScript : MonoBehaviour {

	//配置直後は立っている
	private bool bStand = true;

	// Update is called once per frame
	void Update () {
		//45度より傾いたら倒れたとする、一度倒れたら戻らない
		if(this.transform.up.y < Mathf.Sqrt(0.5f)){
			bStand = false;
		}
	}

	public bool GetStandFlag(){
		return bStand;
	}

	public void SetStandPin(bool b){
		bStand = b;
	}

	//動きを止めて、その場にまっすぐ立てる
	public void FixedPosition(){
		Rigidbody rigid = this.GetComponent<Rigidbody>();
		rigid.velocity = Vector3.zero;
		rigid.angularVelocity = Vector3.zero;
		// Uprighting does not reset the flag; only SetStandPin(true) makes a fallen pin count as
		// standing again.
		this.transform.rotation = Quaternion.identity;
	}

}
