/*
 * Shows a power-up reward's count and the icon of its matching power-up context.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class PowerUpDailyReward : MonoBehaviour {
	public UILabel Text;
	public UISprite Icon;

	private int _count;
	/// <summary>
	/// Setting Count also rewrites the label as "x N".
	/// </summary>
	public int Count{
		get { return _count; }
		set{
			_count = value;
			Text.text = string.Format("x {0}", value);
		}
	}

	/// <summary>
	/// Matches on the context's Id, not on the dictionary key. With no match, FirstOrDefault gives
	/// a pair with a null Value, and the icon is left as is.
	/// </summary>
	public void Init(string pwupId, int count, Dictionary<string, PowerUpContext> pwrps){
		Count = count;
		var pwp = pwrps.FirstOrDefault(o => o.Value.Id == pwupId);
		if(pwp.Value != null){
			Icon.spriteName = pwp.Value.Icon;
			Icon.MakePixelPerfect();
		}
	}
}
