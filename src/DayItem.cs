/*
 * Builds one day's cell in the daily reward list and grants that day's rewards. Init reads the
 * player's stored reward array for the day and merges repeated power-up entries by id. It adds one
 * grid child per reward, shrinks the grid when it holds more than three children, and sets the
 * buttons by comparing the day with the current day. Accept must run after Init: it grants
 * power-ups from the merged list Init built, re-reads currency amounts from the same array, saves
 * the player and asks the popup to hide.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using ConstantsNS;
using P31RestKit;
using PlayerIOClient;
using Assets.Scripts.Network;

public class DayItem : MonoBehaviour {
	public UIGrid Grid;
	public UILabel Title;
	public Transform Scale;
	public GameObject AcceptButton;
	public GameObject InactiveButton;

	public PowerUpDailyReward PowerUpDailyReward;
	public HardCurrencyDailyReward HardCurrencyDailyReward;
	public SoftCurrencyDailyReward SoftCurrencyDailyReward;

	private int _day;
	private int _nowday;
	/// <summary>
	/// Merged power-up rewards of the shown day. Init rebuilds it only when the rewards object
	/// exists, and Accept grants from it.
	/// </summary>
	private List<PowerUpReward> _rewardList = new List<PowerUpReward>(); 
	
	public void Init(int day, int nowday, Dictionary<string, PowerUpContext> pwps){
		_day = day;
		_nowday = nowday;
		var p = PlayerIONetwork.Instance.Player;
		var dbo = p.DbObject;
		Title.text = day + PostFix(day) + " day";
		var getRewardsObject = dbo.GetObject("dailyRewards");
		if(getRewardsObject != null){
			string getDay = "day" + day.ToString();
			DatabaseArray dailyRewards = getRewardsObject.GetArray(getDay);
			_rewardList = new List<PowerUpReward>();
			foreach(DatabaseObject db in dailyRewards){
				// Enum.Parse throws when the type string is missing or is not a DailyRewardTypes
				// name, so one bad entry stops the whole Init.
				var type = (DailyRewardTypes)Enum.Parse(typeof(DailyRewardTypes), db.GetString("type", string.Empty));
				switch (type){
					case DailyRewardTypes.DV:
					case DailyRewardTypes.OF:
					case DailyRewardTypes.DF:
						var pwrpid = db.GetString("pwid", string.Empty);
						// Repeated entries for the same power-up id become one reward, so ids A,
						// A, B end as A with count 2 and B with count 1.
						var pwru = _rewardList.FirstOrDefault(o => o.PowerUpId.Equals(pwrpid));
						if(pwru != null){
							pwru.Count++;
						}
						else{
							pwru = new PowerUpReward(pwrpid, 1);
							_rewardList.Add(pwru);
						}
						break;
					case DailyRewardTypes.HC:
						AddHardCurrencyItem(db.GetInt("value", 1));
						break;
					case DailyRewardTypes.SC:
						// Future days show the soft currency amount as unknown instead of the
						// stored value.
						if(day > nowday){
							AddSoftCurrencyItemUnknownAmount();
						}
						else{
							AddSoftCurrencyItem(db.GetInt("value", 1));
						}
						break;
				}
			}

			foreach(var pwp in _rewardList){
				AddPowerupItem(pwp.PowerUpId, pwp.Count, pwps);
			}

			int childs = Grid.transform.childCount;
			float cellH = Grid.cellHeight;
			float bgH = cellH *3;
			// Scales down so all children fit the height of three cells: modifier works out to
			// 3/childs, so five children give 0.6.
			if (childs > 3) {
				float modifier = bgH/(childs * cellH);
				Scale.transform.localScale = new Vector3 (modifier, modifier, 1);
			}
		}

		var sprite =  GetComponent<UIPanelNG>();
		// Past days are faded and show the inactive button. Only the current day gets an enabled
		// accept collider. Future days show the accept button faded but unclickable.
		if(day < nowday){
			sprite.alpha = 0.5f;
			AcceptButton.SetActive(false);
			InactiveButton.SetActive(true);
			AcceptButton.collider.enabled = false;
		}
		else if(day == nowday){
			sprite.alpha = 1;
			AcceptButton.SetActive(true);
			InactiveButton.SetActive(false);
			AcceptButton.collider.enabled = true;
		}
		else if(day > nowday){
			AcceptButton.SetActive(true); 
			InactiveButton.SetActive(false);
			AcceptButton.collider.enabled = false;
			sprite.alpha = 0.5f;
		}
	}

	public void AddSoftCurrencyItem(int value){
		var pwri = NGUITools.AddChild(Grid.gameObject, SoftCurrencyDailyReward.gameObject).GetComponent<SoftCurrencyDailyReward>();
		pwri.Init(value);
	}

	public void AddSoftCurrencyItemUnknownAmount(){
		var pwri = NGUITools.AddChild(Grid.gameObject, SoftCurrencyDailyReward.gameObject).GetComponent<SoftCurrencyDailyReward>();
		pwri.UnknownValue();
	}

	public void AddHardCurrencyItem(int value){
		var pwri = NGUITools.AddChild(Grid.gameObject, HardCurrencyDailyReward.gameObject).GetComponent<HardCurrencyDailyReward>();
		pwri.Init(value);
	}

	public void AddPowerupItem(string pwpid, int value, Dictionary<string, PowerUpContext> pwrps){
		var pwri = NGUITools.AddChild(Grid.gameObject, PowerUpDailyReward.gameObject).GetComponent<PowerUpDailyReward>();
		pwri.Init(pwpid, value, pwrps);
	}

	public void Accept(){
		var p = PlayerIONetwork.Instance.Player;
		var dbo = p.DbObject;
		var getRewardsObject = dbo.GetObject("dailyRewards");
		// With no rewards object, nothing is granted, saved or hidden.
		if(getRewardsObject != null){
			string getDay = "day" + _day;
			DatabaseArray dailyRewards = getRewardsObject.GetArray(getDay);
			foreach(var pwrRw in _rewardList){
				p.AddPowerUpsCount(pwrRw.PowerUpId, pwrRw.Count);
			}
			// Only HC and SC entries are read here, because power-up types were already granted
			// from _rewardList.
			foreach(DatabaseObject db in dailyRewards){
				var type = (DailyRewardTypes)Enum.Parse(typeof(DailyRewardTypes), db.GetString("type", string.Empty));
				switch (type){
					case DailyRewardTypes.HC:
						int hardCurrencyValue = db.GetInt("value", 1);
						p.HardCurrency += hardCurrencyValue;
						break;
					case DailyRewardTypes.SC:
						int softCurrencyvalue = db.GetInt("value", 1);
						p.SoftCurrency += softCurrencyvalue;
						break;
				}
			}

			EventDispatcher.Instance.Dispatch("playSound",new SoundEventArgs(Sounds.ClickSound, null));
			// One save covers every increment above, and the hide event that follows is the one
			// PopupTrigger handles.
			p.SaveToDb();
			EventDispatcher.Instance.Dispatch("dailyRewardPopupHide", EventArgs.Empty);
		}
	}

	/// <summary>
	/// Returns the English ordinal suffix. A tens digit of 1 forces th, so 11, 12 and 112 get th,
	/// while 21, 22 and 103 get st, nd and rd.
	/// </summary>
	private string PostFix(int value){
		var one = value % 10;
		var ten = (value / 10) % 10;

		if(ten == 1){
			return "th";
		}
		if(one == 1){
			return "st";
		}
		if(one == 2){
			return "nd";
		}
		if(one == 3){
			return "rd";
		}
		return "th";
	}

	/// <summary>
	/// Count is a mutable field so merging can increment an existing entry.
	/// </summary>
	private class PowerUpReward{
		public string PowerUpId;
		public int Count;

		public PowerUpReward(string pwid, int count){
			PowerUpId = pwid;
			Count = count;
		}
	}
}
