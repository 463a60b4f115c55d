/*
 * Wires the on-screen buttons to option, deathblow and gutter-lane actions, then redraws the
 * strike, combo and score labels every frame. SetCombo and SetDrawStrike only store values, and
 * Update turns them into text. Gutter lane visibility is kept in gatterOnOff and applied through
 * ControlGatterLane.
 */
using UnityEngine;

using UnityEngine.UI;

public class UIController : MonoBehaviour {

	[SerializeField]
	private Button menuOpenButton;			//メニューを開くボタン
	[SerializeField]
	private Button activeDeathblowButton;	//必殺技を発動させるボタン
	[SerializeField]
	private Button gatterOnOffButton;		//ガターゾーンの表示非表示を切り替えるボタン
	[SerializeField]
	private Button helperButton;			//ユーザヘルパーのオンオフを切り替えるボタン
	[SerializeField]
	private Button showScoreBoardButton;	//スコアボードを開くボタン

	[SerializeField]
	private Text strike;	//strikeの表示
	private bool bstrike;
	[SerializeField]
	private Text combo;		//今のターンのコンボ表示
	private int ncombo;
	[SerializeField]
	private Text score;		//現在のスコア



	[SerializeField]
	private GameParameter gameParameter;	//ゲームパラメータ
	[SerializeField]
	private OptionController optionController;		//オプションを操作する
	[SerializeField]
	private BallController ballController;	//必殺技の発動分だけ使う
	[SerializeField]
	private GameObject gatterLane;


	[SerializeField]
	private bool gatterOnOff;	//ゲーム開始/再開時に表示を切り替えられているようにするためのオンオフ

	[SerializeField]
	private bool helperOnOff;	//ユーザヘルパーのオンオフでもやっておく

	// Use this for initialization
	void Start () {

		//ボタンたちの操作内容を決める
		menuOpenButton.onClick
			.AddListener(optionController.ShowWidget);

		activeDeathblowButton.onClick
			.AddListener(ballController.ActiveDeathBlow);

		// The score board and helper buttons call the same ShowWidget as the menu button, so all
		// three open one widget.
		showScoreBoardButton.onClick
			.AddListener(optionController.ShowWidget);

		helperButton.onClick
			.AddListener(optionController.ShowWidget);

		gatterOnOffButton.onClick
			.AddListener(ControlGatterLane);

		// Flipped here because ControlGatterLane flips it again, so the Inspector value is what
		// gets applied: true becomes false, then true, and the lane shows.
		gatterOnOff = !gatterOnOff;
		ControlGatterLane();

	}
	
	// Update is called once per frame
	void Update () {

		if(bstrike){
			strike.text = "Strike";
		}
		else{
			strike.text = string.Empty;
		}

		combo.text = "Combo : " + ncombo;
		score.text = "UserScore : " + gameParameter.UserScore;

	}

	//ガターゾーンの表記を切り替える
	private void ControlGatterLane(){

		gatterOnOff = !gatterOnOff;

		gatterLane.SetActive(gatterOnOff);

	}

	public void SetCombo(int nCom){
		ncombo = nCom;
	}
	
	public void SetDrawStrike(bool b){
		bstrike = b;
	}

}
