/*
 * Shows the option widget; nothing here hides it again.
 */
using UnityEngine;

public class OptionController : MonoBehaviour {

	[SerializeField]
	private GameObject widget;	//オプションのウィジェット

	//ウィジェットを表示する
	public void ShowWidget(){
		widget.SetActive(true);
	}

}
