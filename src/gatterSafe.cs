/*
 * Moves the gutter zone to a given depth, keeping its X and Y.
 */
using UnityEngine;

//ガターゾーン
public class gatterSafe : MonoBehaviour {

	//ピンの奥行きに合わせてZ座標だけを動かす
	public void SetGatterSafePos(float distance){
		Vector3 pos = this.transform.position;
		pos.z = distance;
		this.transform.position = pos;
	}

}
