using UnityEngine;

//ピンの配置を行うクラス、物理的挙動と無関係なのでピン本体は配置しない
public class pinSpawner : MonoBehaviour {
	const float PIN_SPACE = 18.5f;		//ピンとピンの間隔
	const float PIN_WALL_SPACE = 6.95f;	//倒れたピンの範囲制限に関わる数値
	const float STANDARD_RATE = 0.05f;	//内部形状の修正に関わる数値

	//ピンの子プレハブ
	[SerializeField]
	private GameObject pinPrefab;
	//ボールオブジェクトの情報
	[SerializeField]
	private GameObject ballObj;
	//ゲーム進行のルールを取得するため
	[SerializeField]
	private GameRuler Ruler;
	[SerializeField]
	private GameObject gatterlane;

	private UIController UIcontroll;

	private const float TURN_END_TIME = 4.0f;

	private const int MAX_PIN_NUM = 1000;
	const int MIN_PIN_NUM = 10;

	//状態の情報

	//生存ピン数　配置直後は最大値が入る
	[SerializeField]
	private int nNumStandPin;
	//判定用の保存領域
	private int nOldStandPin;

	//倒れたピンの数
	[SerializeField]
	private int nNumKnocdownPin;

	//初期配置の位置
	[SerializeField]
	private Vector3 PinSetPos;

	[SerializeField]
	private int nNextPin;	//次回配置時のピンの数

	//ピンの最大数を取得するために用意
	private int nAllPinNum;

	//投球終了手前の時間計測を行うための変数
	private float fDetectStart;
	private float fDetectEnd;

	//投球中のピンの移動を確認するフラグ
	[SerializeField]
	private bool bTurnCheck;

	//Pinを動かして次の投球を行うかのフラグ
	[SerializeField]
	private bool bNextTurn;

	private float fPosZ_LastColum;	//ピンが並んでいる中央行のZ座標

	private Vector3 PinWallMAX;			//倒れたピンがこの数値から外れたら強制的に回収
	private Vector3 PinWallMIN;

	// Use this for initialization
	void Start () {

		nNumStandPin = 0;	//スタート時は0に設定
		nOldStandPin = 0;	//スタート時は0に設定
		nNumKnocdownPin = 0;
		fPosZ_LastColum = 0.0f;

		PinWallMAX = Vector3.zero;
		PinWallMIN = Vector3.zero;
		//フラグは最初だけここで初期化する
		ResetAllFlag();
		//ピンを配置
		SetPin();

		UIcontroll = GameObject.Find("UI").GetComponent<UIController>();
	}
	
	// Update is called once per frame
	void Update () {

		if(Input.GetKey(KeyCode.S)){
			Strike();
		}

		//包括的な処理を実行
		CountStandPin();
		CheckPinMovement();

		UIcontroll.SetCombo(nNumKnocdownPin);
		UIcontroll.SetDrawStrike( nNumKnocdownPin == nAllPinNum );

	}

	//フラグ群のリセットをまとめて行う
	private void ResetAllFlag(){
		bTurnCheck = false;
		bNextTurn = false;
		fDetectStart = 0.0f;
		fDetectEnd = 0.0f;
	}


	//ピンを再配置する
	public void RespawnPin(){
		DeleatePin();
		SetPin();
		ResetAllFlag();
	}


	//Pinプレハブをを配置する
	private void SetPin(){

		//ピンの配置に異常が発生する可能性を考慮
		nNextPin = Mathf.Max( Mathf.Min (nNextPin,MAX_PIN_NUM), MIN_PIN_NUM);

		//ピンの配置間隔
		float standardRate = 0.925f;

		int i=0,j=0,k=0;
		float height = 0.0f;

		// The outer loop tests j, not i, so rows keep growing until nNextPin pins are placed; the
		// last row may be partial. For example, 10 pins fill rows of 1, 2, 3 and 4 and leave i at
		// 4.
		for(i=0;j<nNextPin;i++){

			//1段ずつ奥に移動するごとにこの値を増やす
			height = i*Mathf.Sqrt(3)*standardRate*0.5f;

			for(k=0;k<=i;k++){

				//指定の数を超えたら抜ける
				if(j >= nNextPin){
					break;
				}

				GameObject pinChild = Instantiate(pinPrefab);	//子プレハブ
				pinChild.transform.parent = this.transform;	//親子関係の構築
				
				
				// Row i is centred on PinSetPos.x, with pin k stepped left by one spacing per pin.
				Vector3 pinPos = new Vector3(PinSetPos.x + i*(standardRate*0.5f) - standardRate*k,
				                             PinSetPos.y + 1.0f,
				                             PinSetPos.z + height);
				pinPos += this.transform.position;

				pinChild.transform.position = pinPos;
				pinChild.transform.localScale = new Vector3(3.0f,3.0f,3.0f);

				j++;

			}

		}

		// height still holds the last placed row, so this is the world Z of the back row, which the
		// ball must pass to start a throw.
		fPosZ_LastColum = PinSetPos.z + height + this.transform.position.z;

		// i has been incremented past the last row here, so the distance counts one row more than
		// was placed.
		float distance = i * standardRate + 0.695f;	//ガターゾーンで使用する距離
		//ガターゾーンの場所を再設定
		gatterlane.GetComponent<gatterSafe>().SetGatterSafePos(distance);
		
		PinWallMAX.x = PinSetPos.x + i*(standardRate*0.5f) + 5.0f;
		// The left wall mirrors the right one: a partial last row fills from the right, so the full
		// rows give the left edge. Each wall is 5 units outside the pins.
		PinWallMIN.x = PinSetPos.x + i*(standardRate*0.5f) - standardRate*i - 5.0f;
		PinWallMAX.y = 5.0f;
		PinWallMIN.y = -5.0f;
		PinWallMAX.z = PinSetPos.z + height + 5.0f;
		PinWallMIN.z = PinSetPos.z - 5.0f;

		// The walls are in world space, which matches the pin positions compared against them in
		// CheckOverLine.
		PinWallMAX += this.transform.position;
		PinWallMIN += this.transform.position;

		//最大数を記録しておく
		nAllPinNum = nNextPin;

	}

	//ピンオブジェクトをすべて削除する
	private void DeleatePin(){

		pinScript[] pinScripts = this.GetComponentsInChildren<pinScript>();
		foreach(pinScript script in pinScripts){
			Destroy(script.gameObject);
		}

	}



	//現在倒れていないピンの数を数える
	//一緒に現在倒れているピンの数を取得する
	private void CountStandPin(){


		//現状のピンの数を保存する
		nOldStandPin = nNumStandPin;

		//倒れていないピンを倒れやすくする
		KnockPin();

		//数え直すのでリセットしてから計測
		nNumStandPin = 0;	//立っているピン(初期値はなし=0)
		nNumKnocdownPin = 0;//倒れているピン
		pinScript[] pinScripts = this.GetComponentsInChildren<pinScript>();

		foreach(pinScript script in pinScripts){

			//立っているピンを数える
			if(script.GetStandFlag()){
				nNumStandPin++;
			}
			//倒れたピンも数える
			else{
				nNumKnocdownPin++;
				// Any fallen pin marks a throw as under way, even before the ball reaches the back
				// row.
				bTurnCheck = true;

			}

		};


	}

	//倒れたピンを削除する
	//投球をした訳でないので残っているピンはそのままに
	private void RemovePin(){

		pinScript[] pinScripts = this.GetComponentsInChildren<pinScript>();

		foreach(pinScript script in pinScripts){

			if(script.GetStandFlag()){//残っているピンは位置と状態を固定
				script.FixedPosition();
			}
			else{//ピンを削除
				Destroy(script.gameObject);
			}

		}

		//判定用フラグをリセット
		this.ResetAllFlag();

	}

	//ピンの動きを検知して、投石が終わったタイミングでPinを消す
	private void CheckPinMovement(){

		//前投球を終えたタイミングで状態を更新する
		if(bNextTurn){
			// bNextTurn stays set until a reset clears the flags, so NextTurn is called again
			// every frame until then.
			Ruler.NextTurn();
		}

		//投石前
		if(!bTurnCheck){
			// A throw begins once the ball passes the back row of pins.
			if(ballObj.transform.position.z > fPosZ_LastColum){
				//１投目に入る
				bTurnCheck = true;
				fDetectStart = Time.realtimeSinceStartup;
				fDetectEnd = Time.realtimeSinceStartup;
			}
		}
		//投石中
		else{
			//ピンの数に変化がないときは判定終了位置の調整
			if(nNumStandPin == nOldStandPin){
				fDetectEnd = Time.realtimeSinceStartup;
			}
			//ピンの数に変化があったときは判定基準の修正
			else{
				fDetectStart = Time.realtimeSinceStartup;
				fDetectEnd = Time.realtimeSinceStartup;
			}

			//動きの終了判定
			if(fDetectEnd - fDetectStart >= TURN_END_TIME){
				//Pinの再設置を行う
				bNextTurn = true;
			}

		}

	}

	public int GetCollapsedPins(){
		return nNumKnocdownPin;
	}

	public int GetStandPins(){
		return nNumStandPin;
	}
	public int NowGamePinNum(){
		return nAllPinNum;
	}

	public void RelocatePin(){

		//残ったピンが０だった場合、投げ直しと判断
		if(nNumStandPin == 0){
			RespawnPin();
		}
		else{
			RemovePin();
		}

	}

	private void Strike(){
		pinScript[] pinScripts = this.GetComponentsInChildren<pinScript>();
		foreach(pinScript script in pinScripts){
			script.transform.rotation = Quaternion.Euler(90,0,0);
		}
	}

	//ピンを軽くする操作
	//線の外側に出たピンを中心に周りのピンも倒すようにする
	private void KnockPin(){

		//各ピンの状態に応じて、力を加えるか入れないか決める
		pinScript[] pinScripts = this.GetComponentsInChildren<pinScript>();

		foreach(pinScript script in pinScripts){

			//立っているピンは範囲の外に出たら、状態を更新する
			if(script.GetStandFlag()){
				//範囲の外に位置しているか確認
				if(this.CheckOverLine(script.transform.position)){
					// A standing pin outside the walls is marked fallen and given a spin so it
					// falls.
					script.SetStandPin(false);
					script.GetComponent<Rigidbody>().angularVelocity = new Vector3(3.0f,0.0f,0.0f);
				}

			}
			//倒れているものの周りを倒す
			else{
				// Fallen pins keep spinning every frame so they push over nearby pins.
				script.GetComponent<Rigidbody>().angularVelocity = new Vector3(1.0f,0.0f,0.0f);
			}

		}
	}

	//範囲内にあるか確認※倒れたピンを回収するのに使う
	private bool CheckOverLine(Vector3 cPos){
		return this.CheckXLine(cPos.x) || this.CheckYLine(cPos.y) || this.CheckZLine(cPos.z);
	}
	
	//X座標について
	private bool CheckXLine(float x){
		return x > PinWallMAX.x || x < PinWallMIN.x;
	}
	
	//Y座標について
	private bool CheckYLine(float y){
		return y > PinWallMAX.y || y < PinWallMIN.y;
	}
	
	//Z座標について
	private bool CheckZLine(float z){
		return z > PinWallMAX.z || z < PinWallMIN.z;
	}

}
