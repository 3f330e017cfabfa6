/*
 * Runs the battle interface at match end and when the player leaves. Start subscribes OnEndGame to
 * endGame and OnDestroy removes it. OnEndGame stores the result, hides the interface and sends
 * analytics. Three seconds later, through Invoke, it opens a win or lose panel that reads the
 * stored result. The exit coroutines show a loading panel before they dispatch
 * retreatButtonClicked. Update refreshes the hard currency label and maps Escape to leaving.
 */
using Prime31;
using System;
using System.Collections;
using UnityEngine;

public class HelmetButtonHandler : MonoBehaviour
{
	public GameObject Interface;

	public GameObject CenterButle;

	public GameObject Cabin;

	public UILabel HardCurrency;

	public WinPopup WinPanel;

	public LosePopup LosePanel;

	public EndGameWinPopup EndGameWinPanel;

	public EnemyProfile EnemyProfile;

	public BattleField BattleField;

	public GameObject LeaveConfirmPopup;

	public GameObject LoadingPanel;

	public GameObject InviteButtonEndGame;

	public GameObject InviteButtonLose;

	public GameObject InviteButtonWin;

	public GameObject InviteButtonEndGameDeactivate;

	public GameObject InviteButtonLoseDeactivate;

	public GameObject InviteButtonWinDeactivate;

	/// <summary>
	/// Holds the result of the last endGame event and stays null until one arrives, so every popup
	/// method depends on OnEndGame having run first.
	/// </summary>
	private EndGameEventArgs _endGameEventArgs;

	/// <summary>
	/// Unity calls this on both focus gain and focus loss, but only regaining focus reconnects to
	/// the service room.
	/// </summary>
	private void OnApplicationFocus(bool focusStatus)
	{
		if (focusStatus)
		{
			PlayerIONetwork.Instance.ReconnectToServiceRoom();
		}
	}

	/// <summary>
	/// A new delegate for the same method and instance is equal to the one added in Start under
	/// .NET delegate equality, so this can remove that handler.
	/// </summary>
	private void OnDestroy()
	{
		EventDispatcher.Instance.RemoveEventHandler("endGame", new Action<EventArgs>(this.OnEndGame));
	}

	/// <summary>
	/// The as-cast result is used without a null check, so the endGame payload must be an
	/// EndGameEventArgs. The popups are started with Invoke by method name, so renaming
	/// ShowEndGamePopup or ShowLosePopup breaks them without a compile error.
	/// </summary>
	private void OnEndGame(EventArgs obj)
	{
		this.LoadingPanel.SetActive(false);
		this.Interface.gameObject.SetActive(false);
		this._endGameEventArgs = (obj as EndGameEventArgs);
		GoogleAnalytics.IncMetric(1, "1");
		GoogleAnalytics.SendEvent("Player", "Rating", string.Empty, (long)this._endGameEventArgs.Rank);
		if (this._endGameEventArgs.IsWin)
		{
			// A win opens the end-game win panel, not WinPanel.
			base.Invoke("ShowEndGamePopup", 3f);
			GoogleAnalytics.IncMetric(2, "1");
		}
		else
		{
			base.Invoke("ShowLosePopup", 3f);
			GoogleAnalytics.IncMetric(3, "1");
		}
		GoogleAnalytics.IncMetric(4, this._endGameEventArgs.ExperienceForBattle.ToString());
		GoogleAnalytics.IncMetric(5, this._endGameEventArgs.MoneyForBattle.ToString());
		this.CenterButle.gameObject.SetActive(false);
	}

	private void ShowWinPopup()
	{
		this.EndGameWinPanel.gameObject.SetActive(false);
		// The uint rewards and level are cast to int unchecked, so a value above int.MaxValue
		// wraps around; for example, 3000000000 becomes -1294967296.
		this.ShowWinPopup((int)this._endGameEventArgs.MoneyForBattle, (int)this._endGameEventArgs.ExperienceForBattle, this._endGameEventArgs.EnemyUsername, (int)this._endGameEventArgs.EnemyLevel, this._endGameEventArgs.Rank);
	}

	/// <summary>
	/// Invoked by name on a loss; it forwards the stored result to the overload with parameters.
	/// </summary>
	private void ShowLosePopup()
	{
		this.ShowLosePopup((int)this._endGameEventArgs.MoneyForBattle, (int)this._endGameEventArgs.ExperienceForBattle, this._endGameEventArgs.EnemyUsername, (int)this._endGameEventArgs.EnemyLevel, this._endGameEventArgs.Rank);
	}

	private void ShowWinPopup(int creditsReward, int experienceReward, string enemyUsername, int enemyLevel, int rank)
	{
		this.WinPanel.gameObject.SetActive(true);
		this.WinPanel.Init(enemyUsername, enemyLevel, creditsReward, experienceReward, rank, this.BattleField.EnemyPlayer);
	}

	private void ShowLosePopup(int creditsReward, int experienceReward, string enemyUsername, int enemyLevel, int rank)
	{
		GoogleAnalytics.SendView("Loose Pop-Up");
		this.LosePanel.gameObject.SetActive(true);
		this.LosePanel.Init(enemyUsername, enemyLevel, creditsReward, experienceReward, rank, this.BattleField.EnemyPlayer);
	}

	/// <summary>
	/// Invoked by name on a win; this panel gets only money, experience and the enemy player, not
	/// the rank or enemy name.
	/// </summary>
	private void ShowEndGamePopup()
	{
		GoogleAnalytics.SendView("Win Pop-Up");
		this.EndGameWinPanel.gameObject.SetActive(true);
		this.EndGameWinPanel.Init((int)this._endGameEventArgs.MoneyForBattle, (int)this._endGameEventArgs.ExperienceForBattle, this.BattleField.EnemyPlayer);
	}

	/// <summary>
	/// StartCoroutine by string only finds coroutines declared on this MonoBehaviour, so Exit must
	/// keep its name.
	/// </summary>
	private void OnRetreatButtonClick()
	{
		base.StartCoroutine("Exit");
	}

	private void OnMatchingButtonClick()
	{
		base.StartCoroutine("ExitToMatching");
	}

	/// <summary>
	/// The two end-of-frame waits make sure at least one frame is drawn with the loading panel
	/// visible before retreatButtonClicked is dispatched.
	/// </summary>
	private IEnumerator Exit()
	{
		this.LoadingPanel.SetActive(true);
		this.LeaveConfirmPopup.SetActive(false);
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		EventDispatcher.Instance.Dispatch("retreatButtonClicked", new EventArgs());
		GoogleAnalytics.SendEvent("Battle", "Surrender", string.Empty, 0L);
		yield break;
	}

	/// <summary>
	/// Works like Exit, but it sets IsNewBattle before dispatching, leaves the confirm popup as it
	/// is and sends no surrender event.
	/// </summary>
	private IEnumerator ExitToMatching()
	{
		this.LoadingPanel.SetActive(true);
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		PlayerIONetwork.Instance.IsNewBattle = true;
		EventDispatcher.Instance.Dispatch("retreatButtonClicked", new EventArgs());
		yield break;
	}

	private void OnLeaveButtonClicked()
	{
		this.LeaveConfirmPopup.SetActive(true);
	}

	/// <summary>
	/// Leaves with no confirm popup and no loading panel; Escape uses this path in training
	/// battles.
	/// </summary>
	private void OnBackToHangarClick()
	{
		EventDispatcher.Instance.Dispatch("retreatButtonClicked", new EventArgs());
	}

	/// <summary>
	/// Hides the invite button on all three popups and shows their deactivated counterparts,
	/// whichever popup is open. It then sends a ChangeRelationMessage for the enemy's player id
	/// with RelationAction 0.
	/// </summary>
	private void OnInviteButtonClick()
	{
		this.InviteButtonLose.SetActive(false);
		this.InviteButtonWin.SetActive(false);
		this.InviteButtonEndGame.SetActive(false);
		this.InviteButtonLoseDeactivate.SetActive(true);
		this.InviteButtonWinDeactivate.SetActive(true);
		this.InviteButtonEndGameDeactivate.SetActive(true);
		Debug.Log("Add Friend Request");
		string friendConnectID = this.BattleField.Enemy.PlayerID;
		ChangeRelationMessage changeRelationMessage = new ChangeRelationMessage();
		changeRelationMessage.FriendConnectID = friendConnectID;
		changeRelationMessage.RelationAction = 0u;
		PlayerIONetwork.Instance.ServiceRoomMessenger.SendMessage(changeRelationMessage);
		GoogleAnalytics.SendEvent("Friend", "Invite", string.Empty, 0L);
	}

	/// <summary>
	/// Follows an (error, result) callback shape: a non-null error is logged and the result is then
	/// not logged.
	/// </summary>
	private void CompletionHandler(string error, object result)
	{
		if (error != null)
		{
			Debug.LogError(error);
		}
		else
		{
			Utils.logObject(result);
		}
	}

	/// <summary>
	/// Both profile views reuse the EnemyProfile panel and differ only in which player's id Init
	/// receives.
	/// </summary>
	private void ShowEnemyProfile()
	{
		this.EnemyProfile.gameObject.SetActive(true);
		this.EnemyProfile.Init(this.BattleField.Enemy.PlayerID);
	}

	private void ShowPlayerProfile()
	{
		this.EnemyProfile.gameObject.SetActive(true);
		this.EnemyProfile.Init(this.BattleField.Player.PlayerID);
	}

	/// <summary>
	/// Subscribing in Start means endGame events dispatched before this object's Start are not
	/// received.
	/// </summary>
	private void Start()
	{
		EventDispatcher.Instance.AddEventHandler("endGame", new Action<EventArgs>(this.OnEndGame));
	}

	private void Update()
	{
		this.HardCurrency.text = PlayerIONetwork.Instance.Player.HardCurrency.ToString();
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape acts only when the saved tutorial step is NotPlaying; a missing key reads as
			// 1. In a normal battle it toggles the leave confirmation, and in a training battle it
			// returns straight to the hangar.
			TutorialSteps tutorialSteps = (TutorialSteps)PlayerPrefs.GetInt("TutorialStep", 1);
			if (tutorialSteps == TutorialSteps.NotPlaying && !this.BattleField.IsTrain)
			{
				if (this.LeaveConfirmPopup.activeInHierarchy)
				{
					this.LeaveConfirmPopup.SetActive(false);
				}
				else
				{
					this.OnLeaveButtonClicked();
				}
			}
			else if (tutorialSteps == TutorialSteps.NotPlaying && this.BattleField.IsTrain)
			{
				this.OnBackToHangarClick();
			}
		}
	}
}
