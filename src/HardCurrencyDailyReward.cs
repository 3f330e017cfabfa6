/*
 * Shows a hard currency reward amount as "x N" in its label.
 */
using UnityEngine;

public class HardCurrencyDailyReward : MonoBehaviour {
	public UILabel Value;

	public void Init(int text){
		Value.text = string.Format("x {0}", text);
	}
}
