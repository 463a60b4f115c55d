using UnityEngine;

public class VectorSaver : MonoBehaviour {

	//保存できる数
	private int saveFrame;
	private const int SAVE_MAX_FRAME = 180;

	//位置情報保存変数
	private Vector3[] positionList = new Vector3[SAVE_MAX_FRAME];

	// Use this for initialization
	void Start () {
		this.InitVectorList();
	}
	
	//現在の位置を保存する
	public void SavePosition(Vector3 vector){

		//リストを押し出す
		for(int i=SAVE_MAX_FRAME-1;i>0;i--){
			positionList[i] = positionList[i-1];
		}
		//現在のフレームの情報を入れる
		positionList[0] = vector;

		//取得した情報の量を記録する
		saveFrame++;
		if(saveFrame > SAVE_MAX_FRAME){
			saveFrame = SAVE_MAX_FRAME;
		}

	}

	//保存されているベクトルのリストを初期化する
	public void InitVectorList(){

		for(int i=0;i<SAVE_MAX_FRAME;i++){
			positionList[i] = Vector3.zero;
		}

		saveFrame = 0;

	}

	//ベクトルリストを取得する
	public Vector3[] GetVectorList(){
		return positionList;
	}


	//現在の向きを加工する
	public Vector3 GetDirection(){
		// From the oldest saved position to the newest. With no saves, the newest stands for the
		// oldest and the direction is zero.
		return positionList[0] - positionList[Mathf.Max(saveFrame-1,0)];
	}


}
