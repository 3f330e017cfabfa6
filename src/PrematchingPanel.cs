/*
 * Drives the pre-match screen. The event-args class carries the countdown's remaining seconds and
 * progress fraction, which the panel displays. The panel also clones the opponent's and the local
 * player's hangar robots under placeholders, shows their names and status, and marks each side
 * ready. Handlers are registered in Awake and removed in OnDestroy, so they stay subscribed while
 * the panel is inactive. A botDelayedReady event makes the opponent turn ready after a random
 * delay, through the same prematchingEnemyReady event the panel already handles.
 */
using System;
using System.Collections;
using UnityEngine;

public class PrematchingTimerUpdateEventArgs : EventArgs
{
	public float Timer;
	/// <summary>
	/// Fraction of the countdown left; PrematchingTimer sends timer / WaitSeconds, e.g. 6 of 15
	/// seconds gives 0.4.
	/// </summary>
	public float SliderValue;
    public PrematchingTimerUpdateEventArgs(float timer, float sliderValue)
	{
		Timer = timer;
		SliderValue = sliderValue;
	}
}

public class PrematchingPanel : MonoBehaviour, IEventListener
{
	/// <summary>
	/// Barra de progreso
	/// </summary>
	public UISliderNG ProgressBar;
	/// <summary>
	/// Contador
	/// </summary>
	public UILabel Counter;
	/// <summary>
	/// Robot del server
	/// </summary>
	public Transform PLayerRobotPlaceholder;

	/// <summary>
	/// Robot del oponente
	/// </summary>
	public Transform EnemyRobotPlaceholder;

	/// <summary>
	/// Estado del enemigo listo o no listo
	/// </summary>
	public UILabel EnemyStatus;
	/// <summary>
	/// Estado del server listo o no listo
	/// </summary>
	public UILabel PlayerStatus;
	/// <summary>
	/// Nickname del server
	/// </summary>
	public UILabel PlayerNick;
	/// <summary>
	/// Nickname del enemigo
	/// </summary>
	public UILabel EnemyNick;
	/// <summary>
	/// Nombre del enemigo
	/// </summary>
	public UILabel EnemyName;
	/// <summary>
	/// Nivel del enemigo
	/// </summary>
	public UILabel EnemyLevel;
	/// <summary>
	/// Profile button
	/// </summary>
	public ProfileButton ProfileButton;

	public ProfileImage ProfileImage;

	private void Awake()
	{
		AddEventHandlers();
	}

	private IEnumerator DelayedEnemyReady()
	{
		// Float Range includes both ends, so the wait is anywhere from 0 to 15 seconds. The
		// coroutine runs on this behaviour and stops if its object is deactivated first.
		yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 15f));
		EventDispatcher.Instance.Dispatch("prematchingEnemyReady");
	}

	private void OnDelayedEnemyReady(EventArgs args)
	{
		StartCoroutine(DelayedEnemyReady());
	}

    /// <summary>
    /// Handlers de los eventos.
    /// </summary>
    public void AddEventHandlers()
    {
		EventDispatcher.Instance.AddEventHandler ("prematchingTimerUpdate", OnTimerUpdate);
		EventDispatcher.Instance.AddEventHandler ("prematchingEnemyReady", OnEnemyReady);

		EventDispatcher.Instance.AddEventHandler ("botDelayedReady", OnDelayedEnemyReady);
    }

    /// <summary>
    /// Handlers de los eventos.
    /// </summary>
    public void RemoveEventHandlers()
    {
		EventDispatcher.Instance.RemoveEventHandler ("prematchingTimerUpdate", OnTimerUpdate);
		EventDispatcher.Instance.RemoveEventHandler ("prematchingEnemyReady", OnEnemyReady);

		EventDispatcher.Instance.RemoveEventHandler ("botDelayedReady", OnDelayedEnemyReady);
    }

	private void OnTimerUpdate(EventArgs args)
	{
		PrematchingTimerUpdateEventArgs timerArgs = args as PrematchingTimerUpdateEventArgs;

		Counter.text = Mathf.CeilToInt(timerArgs.Timer).ToString();
		// Pads single-digit counts to two characters: 4.2 seconds rounds up to 5 and shows 05,
		// while 12 stays 12.
		Counter.text = (Counter.text.Length < 2 ? "0" : string.Empty) + Counter.text;
		ProgressBar.sliderValue = timerArgs.SliderValue;
	}

	private void OnEnable()
	{
		Assets.Scripts.Network.SyncPlayer enemy = PlayerIONetwork.Instance.LevelRoom.Opponent;
		
		if (enemy != null)
		{
			Transform mechClone = enemy.CloneHangarRobot().transform;
			// Resetting the local transform after parenting puts the clone at the placeholder's
			// origin with identity rotation and unit scale.
			mechClone.parent = EnemyRobotPlaceholder;
			mechClone.localPosition = Vector3.zero;
			mechClone.localRotation = Quaternion.identity;
			mechClone.localScale = Vector3.one;
			
			EnemyNick.text = enemy.UserName;
			EnemyName.text = enemy.UserName;
			EnemyLevel.text = StringLocalization.Instance.Get("Han-PreMatchPan-level") +
				              enemy.Level.ToString();
			
			EnemyStatus.text = StringLocalization.Instance.Get("Han-PreMatchPan-preparing");
			EnemyStatus.color = Color.white;

			// The profile button and image are pointed at the opponent's connect user id so they
			// show that user.
			ProfileButton.PlayerUserId = enemy.ConnectUserId;
			ProfileImage.Init(enemy.ConnectUserId);
		}
		
		Assets.Scripts.Network.SyncPlayer player = PlayerIONetwork.Instance.Player;
		if (player != null)
		{
			Transform mechClone = player.CloneHangarRobot().transform;
			mechClone.parent = PLayerRobotPlaceholder;
			mechClone.localPosition = Vector3.zero;
			mechClone.localRotation = Quaternion.identity;
			mechClone.localScale = Vector3.one;
			
			PlayerNick.text = player.UserName;
			
			PlayerStatus.text = StringLocalization.Instance.Get("Han-PreMatchPan-preparing");
			PlayerStatus.color = Color.white;
		}
	}

	private void OnDisable()
	{
		// Only the first child of each placeholder is destroyed, matching the single clone
		// OnEnable adds each time the panel is shown.
		if(EnemyRobotPlaceholder.childCount > 0)
			Destroy(EnemyRobotPlaceholder.GetChild(0).gameObject);
		if(PLayerRobotPlaceholder.childCount > 0)
			Destroy(PLayerRobotPlaceholder.GetChild(0).gameObject);
	}
	
	private void OnDestroy()
	{
		RemoveEventHandlers();
	}

	private void OnReadyClicked()
	{
		EventDispatcher.Instance.Dispatch ("prematchingPlayerReady");
		// Opponent is dereferenced here, so this expects an opponent to be set; the readyForBattle
		// message goes from the local player to that opponent.
		PlayerIONetwork.Instance.LevelRoom.Messenger.SendMessage(new FromToTargetMessage(PlayerIONetwork.Instance.Player.ConnectUserId,
		                                                                                 PlayerIONetwork.Instance.LevelRoom.Opponent.ConnectUserId,
		                                                                                 "readyForBattle"));
		
		// Ready is shown in red, replacing the white preparing state set in OnEnable.
		PlayerStatus.color = Color.red;
		PlayerStatus.text = StringLocalization.Instance.Get("Han-PreMatchPan-ready");;
	}

	private void OnEnemyReady(EventArgs args)
	{
		EnemyStatus.color = Color.red;
		EnemyStatus.text = StringLocalization.Instance.Get("Han-PreMatchPan-ready");;
	}

	private void OnBackClick()
	{
		return;
	}
}
