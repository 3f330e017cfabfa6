/*
 * State for a running fight. Entry registers the retreat handler and announces weapon
 * initialization and game start with BattleField's player and enemy, which the init states set
 * before switching here. A private flag, off here, makes Update emit random enemy power-up log
 * entries from all known power-up contexts. Retreat detaches the field's disconnect handler,
 * disconnects, loads the Hangar and unloads unused assets.
 */
using Assets.Scripts.Network;
using System;
using System.Collections.Generic;
using UnityEngine;

public class FightBattleState : IBattleFieldState
{
	public FightBattleState(BattleField battleField)
	{
		BattleField = battleField;
	}

    void OnRetreatButtonClick(EventArgs obj)
    {
		if (PlayerIONetwork.Instance.FightRoomConnection != null)
		{
			PlayerIONetwork.Instance.FightRoomConnection.OnDisconnect -= BattleField.OnFightRoomDisconect;
			PlayerIONetwork.Instance.FightRoomConnection.Disconnect();
		}
		AssetBundleManager.LoadScenes("Hangar");
		Resources.UnloadUnusedAssets();
    }

	public BattleField BattleField { get; private set; }

    private float _sinceLastPowerup = 0;
    private bool _fakePowerups = false;
    List<PowerUpContext> _contexts = new List<PowerUpContext>();

    #region IBattleFieldState Members

	public void OnEnter()
	{
    	EventDispatcher.Instance.AddEventHandler("retreatButtonClicked", OnRetreatButtonClick);
		EventDispatcher.Instance.Dispatch("weaponInitialized", new WeaponInitalizedEventArgs() {Player = BattleField.Player});
		
        EventDispatcher.Instance.Dispatch("gameStarted", new GameStartedEventArgs() { Player = BattleField.Player, Enemy = BattleField.Enemy });

        if (_fakePowerups)
        {
            FakePowerupsInit();
        }
    }

    /// <summary>
    /// Frame time accumulates until it exceeds half a second, then resets on each emission. Integer
    /// Random.Range excludes its upper bound, so the index stays inside the list and the flag is
    /// true or false with even odds. It needs FakePowerupsInit to have filled _contexts first.
    /// </summary>
    void FakePoweurps()
    {
        _sinceLastPowerup += Time.deltaTime;
        if (_sinceLastPowerup > 0.5f)
        {
            _sinceLastPowerup = 0;
            PowerUpContext context = _contexts[UnityEngine.Random.Range(0, _contexts.Count)];
            EventDispatcher.Instance.Dispatch("enemyPowerUpLog", new EnemyPowerUpActivatedEventArgs(context.Icon, context.Name, (UnityEngine.Random.Range(0,2) == 0) ));
        }
    }

    void FakePowerupsInit()
    {
        var powerUpConstructor = ItemsConstructor<PowerUpConstructor, PowerUpContext>.Instance;
        Dictionary<string, PowerUpContext> dict = powerUpConstructor.GetContexts();
        foreach (var de in dict)
        {
            _contexts.Add(de.Value);
        }
    }

    public void Update()
	{
        if (_fakePowerups)
        {
            FakePoweurps();
        }
	}

	public void OnExit()
	{
		EventDispatcher.Instance.RemoveEventHandler("retreatButtonClicked", OnRetreatButtonClick);
	}

	#endregion
}
