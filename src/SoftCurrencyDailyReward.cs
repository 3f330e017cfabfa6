/*
 * Shows a soft currency amount, or "?" when the amount is not yet revealed.
 */
using UnityEngine;

public class SoftCurrencyDailyReward : MonoBehaviour {
	public UILabel Value;

	public void Init(int value){
		Value.text = value.ToString();
	}

	public void UnknownValue(){
		Value.text = "?";
	}
}
