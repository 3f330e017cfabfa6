/*
 * Shows one level-up reward amount; Init sets the Value label's text.
 */
using UnityEngine;

public class LevelUpReward : MonoBehaviour
{
	public UILabel Value;

	public void Init(string value)
	{
		this.Value.text = value;
	}
}
