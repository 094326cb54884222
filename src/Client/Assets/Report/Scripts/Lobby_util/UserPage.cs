/*
 * Counts the gold and diamond labels toward a new value over several frames, after firing an
 * animator trigger. Setting the value already shown skips everything. Each setter stops its own
 * running count before starting a new one, so at most one count runs per label.
 */
using UnityEngine;
using System.Collections.Generic;
using Packet;
using UnityEngine.UI;
using System;
using System.Collections;

public class PageMain : MonoBehaviour {
	[SerializeField]
	private Animator _goldAnimator;
	[SerializeField]
	private Animator _diamondAnimator;
	//寶石播放動畫的物件

	//金幣的訊息
	[SerializeField]
	private Text _goldText;
	[SerializeField]
	private Text _diamondText;

	private Coroutine _goldCoroutine;
	private Coroutine _diamondCoroutine;

	//金幣的設定
	public int gold
	{
		set {
			//&&相同值的時候，
			if (_goldText.text == value.ToString ())	return;//為相同的值，就結束
			_goldAnimator.SetTrigger ("Add_Coin");//觸發動畫
			if (_goldCoroutine != null) {
				StopCoroutine (_goldCoroutine);//&&如果有東西, 表示本來再執行, 先關閉
				_goldCoroutine = null;
			}
			_goldCoroutine = StartCoroutine (CheckCoinValue (value));
		}
	}
	//&&執行Coroutine的func
	IEnumerator CheckCoinValue(int target){
		// A negative target ends the count at once and leaves the label unchanged.
		if (target < 0) {
			yield break;//表示函數中斷
		}
		//計算出每frame的值
		var offset = Time.deltaTime * (target - int.Parse (_goldText.text) );
		float current = int.Parse(_goldText.text);
		while (System.Math.Abs (target - current) > System.Math.Abs (offset)) {
			current += offset;
			_goldText.text = ((int)current).ToString ();
			yield return null;
		}
		//數值要相同
		_goldText.text = target.ToString ();
	}

	/// <summary>
	/// 寶石的設定.
	/// </summary>
	/// <value>The diamond.</value>
	public int diamond {
		set{
			if (_diamondText.text == value.ToString ())
				return;
			_goldAnimator.SetTrigger ("Add_Coin");
			if (_diamondCoroutine != null) {
				StopCoroutine (_diamondCoroutine);
				_diamondCoroutine = null;
			}
			_diamondCoroutine = StartCoroutine (CheckDiamondValue (value));
		} 
	}
	//負責執行CoroutineCheckDiamondValue的function
	IEnumerator CheckDiamondValue(int target){
		if (target < 0) {
			yield break;
		}
		var offset = Time.deltaTime * (target - int.Parse (_diamondText.text));
		float current = int.Parse (_diamondText.text);
		while (System.Math.Abs (target - current) > System.Math.Abs (offset)) {
			current += offset;
			_diamondText.text = ((int)current).ToString ();
			yield return null;
		}
		_diamondText.text = target.ToString ();
	}

	/// <summary>
	/// 播放寶石動畫
	/// </summary>
	public void PlayDiamondAni(){
		_diamondAnimator.SetTrigger ("Add_Diamond");
	}
}
