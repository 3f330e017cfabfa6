/*
 * Turns power-up events from the global EventDispatcher into visual effects and sound requests
 * around two robots. OnPlayerAdded must first record the local player and the enemy, because most
 * effect handlers read both robots' transforms. Effects are prefab instances that are spawned at a
 * robot, parented to it, or aimed from one robot to the other. Some handlers also dispatch further
 * events, and this component itself listens for one of them, "controlSabotageLine". Delayed
 * follow-ups are queued as ActionEventArgs and counted down each frame by Update through
 * ProcessDelayedActions. Handlers are registered in Start and removed in OnDestroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PowerUpEffect : MonoBehaviour
{
    public GameObject BlindEffect;
    public GameObject ElectroPulseEffect;
    public GameObject RepaireEffect;
    public GameObject ShieldEffect;
    public GameObject ArtilleryStrikeEffect;
    public GameObject AirStrikeEffect;
    public GameObject OrbitalStrikeEffect;

    public GameObject OrbitalStrikeFromEnemyEffect;

    public GameObject ControlSabotageLine;

    public GameObject TemporaryLighteningBox;
    public GameObject TemporaryLighteningPlanes;

    /// <summary>
    /// OnLockWeapon spawns this on the targeted robot's weapon connector and parents it there, so
    /// it follows the weapon.
    /// </summary>
    public GameObject TemporaryWeaponLightenings;
    /// <summary>
    /// OnPlayerSaboteur spawns this on the enemy robot.
    /// </summary>
    public GameObject TemporaryEnemyLightenings;

    public GameObject Lightenings;

    /// <summary>
    /// Set by OnPlayerAdded. Nearly every handler below reads Robot from both fields, so both must
    /// be filled before power-up events arrive.
    /// </summary>
    private BattlePlayer _player;
    private BattlePlayer _enemy;
    /// <summary>
    /// Pending delayed actions. Each entry's Time is the seconds left and is decreased in place, so
    /// a queued ActionEventArgs object is changed by this class.
    /// </summary>
    private List<ActionEventArgs> _delayedActions = new List<ActionEventArgs>();

    public void Start()
    {
        AddEventHandlers();
    }

    public void OnDestroy()
    {
        RemoveEventHandlers();
    }

    /// <summary>
    /// Two event names share OnPlayerBlinded. RemoveEventHandlers must mirror this list name for
    /// name, so that no handler keeps firing after this object is destroyed.
    /// </summary>
    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("playerAdded", OnPlayerAdded);
        EventDispatcher.Instance.AddEventHandler("playerBlinded", OnPlayerBlinded);
        EventDispatcher.Instance.AddEventHandler("blindEffect", OnPlayerBlinded);
        EventDispatcher.Instance.AddEventHandler("electroPulseEffect", OnLockWeapon);
        EventDispatcher.Instance.AddEventHandler("saboteurEffect", OnPlayerSaboteur);
        EventDispatcher.Instance.AddEventHandler("repaireEffect", OnEnemyRepaire);
        EventDispatcher.Instance.AddEventHandler("shieldEffect", OnShieldEffect);
        EventDispatcher.Instance.AddEventHandler("artilleryStrikeEffect", OnArtilleryStrikeEffect);
        EventDispatcher.Instance.AddEventHandler("airStrikeEffect", OnAirStrikeEffect);
        EventDispatcher.Instance.AddEventHandler("orbitalStrikeEffect", OnOrbitalStrikeEffect);
        EventDispatcher.Instance.AddEventHandler("artillerStrikeFromeEnemyEffect", OnArtilleryStrikeFromEnemyEffect);
        EventDispatcher.Instance.AddEventHandler("airStrikeFromEnemyEffect", OnAirStrikeFromEnemyEffect);
        EventDispatcher.Instance.AddEventHandler("orbitalStrikeFromEnemyEffect", OnOrbitalStrikeFromEnemyEffect);
        EventDispatcher.Instance.AddEventHandler("controlSabotageLine", OnControlSabotageLine);
        EventDispatcher.Instance.AddEventHandler("controlSabotageLineFromEnemy", OnControlSabotageLineFromEnemy);
    }

    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("playerAdded", OnPlayerAdded);
        EventDispatcher.Instance.RemoveEventHandler("playerBlinded", OnPlayerBlinded);
        EventDispatcher.Instance.RemoveEventHandler("blindEffect", OnPlayerBlinded);
        EventDispatcher.Instance.RemoveEventHandler("electroPulseEffect", OnLockWeapon);
        EventDispatcher.Instance.RemoveEventHandler("saboteurEffect", OnPlayerSaboteur);
        EventDispatcher.Instance.RemoveEventHandler("repaireEffect", OnEnemyRepaire);
        EventDispatcher.Instance.RemoveEventHandler("shieldEffect", OnShieldEffect);
        EventDispatcher.Instance.RemoveEventHandler("artilleryStrikeEffect", OnArtilleryStrikeEffect);
        EventDispatcher.Instance.RemoveEventHandler("airStrikeEffect", OnAirStrikeEffect);
        EventDispatcher.Instance.RemoveEventHandler("orbitalStrikeEffect", OnOrbitalStrikeEffect);
        EventDispatcher.Instance.RemoveEventHandler("artillerStrikeFromeEnemyEffect", OnArtilleryStrikeFromEnemyEffect);
        EventDispatcher.Instance.RemoveEventHandler("airStrikeFromEnemyEffect", OnAirStrikeFromEnemyEffect);
        EventDispatcher.Instance.RemoveEventHandler("orbitalStrikeFromEnemyEffect", OnOrbitalStrikeFromEnemyEffect);
        EventDispatcher.Instance.RemoveEventHandler("controlSabotageLine", OnControlSabotageLine);
        EventDispatcher.Instance.RemoveEventHandler("controlSabotageLineFromEnemy", OnControlSabotageLineFromEnemy);
    }

    public void OnPlayerAdded(EventArgs args)
    {
        var playerAddedArgs = (PlayerAddedEventArgs)args;
        var player = playerAddedArgs.Player;
        // Only an object named exactly "Player" becomes the local player. Any other name is stored
        // as the enemy and overwrites an earlier one.
        if (player.name.Equals("Player"))
            _player = player;
        else
            _enemy = player;
    }

    public void OnPlayerBlinded(EventArgs eventArgs)
    {
        EventDispatcher.Instance.Dispatch("powerUpPlaySounds", new SoundEventArgs(SoundEventTypes.BlindPlayer));
        // The blind effect is spawned on the enemy robot whichever of the two events triggered it.
        Instantiate(BlindEffect, _enemy.Robot.transform.position, _enemy.Robot.transform.rotation);
    }

    public void OnLockWeapon(EventArgs eventArgs)
    {
        var slotArgs = eventArgs as WeaponSlotEventArgs;

        EventDispatcher.Instance.Dispatch("powerUpPlaySounds", new SoundEventArgs(SoundEventTypes.LockWeapon));
        // When ToEnemy is true, the pulse starts above the local player and is parented to its
        // robot, and the lightning lands on the enemy's weapon. When it is false, the pulse is
        // spawned at the enemy and aimed at the player, and the lightning lands on the player's
        // weapon.
        if (slotArgs.ToEnemy)
        {
            GameObject effect = Instantiate(ElectroPulseEffect, _player.Robot.transform.position + 1.5f*Vector3.up, _player.Robot.transform.rotation) as GameObject;
            effect.transform.parent = _player.Robot.transform;
            // Slot 0 picks the left connector and any other value picks the right one. The
            // connector's first child is used as the anchor.
            Transform connector = _enemy.Robot.Head.Search(slotArgs.WeaponSlot == 0 ? "LeftWeaponConnector" : "RightWeaponConnector").GetChild(0);
            GameObject lighteningBox = Instantiate(TemporaryWeaponLightenings, connector.position, connector.rotation) as GameObject;
            lighteningBox.transform.parent = connector;
        }
        else
        {
            Vector3 pos = _enemy.Robot.transform.position + 1f*Vector3.up;
            // Subtracting Vector3.down * 4 adds four units upward, so the pulse points from one
            // unit above the enemy to four units above the player.
            Quaternion rotation = Quaternion.LookRotation(-(_enemy.Robot.transform.position + 1f * Vector3.up) + (_player.Robot.transform.position - Vector3.down * 4f));
            GameObject effect = Instantiate(ElectroPulseEffect, pos, rotation) as GameObject;
            Transform connector = _player.Robot.Head.Search(slotArgs.WeaponSlot == 0 ? "LeftWeaponConnector" : "RightWeaponConnector").GetChild(0);
            GameObject lighteningBox = Instantiate(TemporaryWeaponLightenings, connector.position, connector.rotation) as GameObject;
            lighteningBox.transform.parent = connector;
        }
    }

    public void OnPlayerSaboteur(EventArgs eventArgs)
    {
        EventDispatcher.Instance.Dispatch("powerUpPlaySounds", new SoundEventArgs(SoundEventTypes.SabotageEquipment));

        // The line runs from 1.5 units above the player to 1.5 units above the enemy. This
        // component also handles "controlSabotageLine", so OnControlSabotageLine draws the wire.
        EventDispatcher.Instance.Dispatch("controlSabotageLine",
                                          new TwoPointsEventArgs(_player.Robot.transform.position + 1.5f * Vector3.up, 
                                                                 _enemy.Robot.transform.position + 1.5f * Vector3.up));
        GameObject explosion = Instantiate(TemporaryEnemyLightenings, _enemy.Robot.transform.position + Vector3.up, Quaternion.identity) as GameObject;
        // Parenting keeps the lightning attached to the enemy robot as it moves.
        explosion.transform.parent = _enemy.Robot.transform;
    }

    public void OnEnemyRepaire(EventArgs eventArgs)
    {
        Instantiate(RepaireEffect, _enemy.Robot.transform.position, _enemy.Robot.transform.rotation);
    }

    public void OnShieldEffect(EventArgs eventArgs)
    {
        Instantiate(ShieldEffect, _enemy.Robot.transform.position, _enemy.Robot.transform.rotation);
    }

    public void OnArtilleryStrikeEffect(EventArgs eventArgs)
    {
        EventDispatcher.Instance.Dispatch("powerUpPlaySounds", new SoundEventArgs(SoundEventTypes.ArtilleryStrike));
        Instantiate(ArtilleryStrikeEffect, _enemy.Robot.transform.position, _enemy.Robot.transform.rotation);
    }

    public void OnAirStrikeEffect(EventArgs eventArgs)
    {
        // The second air-strike sound is queued to play about one second later, while the effect
        // itself spawns at once.
        ExecuteWithDelay(new ActionEventArgs(() =>
        {
            EventDispatcher.Instance.Dispatch("powerUpPlaySounds", new SoundEventArgs(SoundEventTypes.AirstrikeEffectSecond));
            return;
        }, 1f));
        // The rotation faces along the line from player to enemy.
        var direction = Quaternion.LookRotation(_enemy.Robot.transform.position - _player.Robot.transform.position, Vector3.up);

        Instantiate(AirStrikeEffect, _enemy.Robot.transform.position, direction);
    }

    public void OnOrbitalStrikeEffect(EventArgs eventArgs)
    {
        EventDispatcher.Instance.Dispatch("powerUpPlaySounds", new SoundEventArgs(SoundEventTypes.OrbitalSatelliteSignal));
        // The camera shake is queued for 0.6 seconds later, after the signal sound has been
        // requested.
        ExecuteWithDelay(new ActionEventArgs(() =>
            {
                EventDispatcher.Instance.Dispatch("shakeCamera", EventArgs.Empty);
                return;
            }, 0.6f));
        var direction = Quaternion.LookRotation(_enemy.Robot.transform.position - _player.Robot.transform.position, Vector3.up);
        Instantiate(OrbitalStrikeEffect, _enemy.Robot.transform.position, direction);
    }

    public void OnArtilleryStrikeFromEnemyEffect(EventArgs eventArgs)
    {
        // The sender may attach a follow-up action through the event args; any other args type
        // skips the delay queue. The same object is queued, so this component counts down its Time
        // field.
        if (eventArgs is ActionEventArgs)
        {
            ExecuteWithDelay(eventArgs as ActionEventArgs);
        }
        var position = _player.Robot.transform.position;
        var direction = Quaternion.LookRotation(_enemy.Robot.transform.position - _player.Robot.transform.position, Vector3.up);
        Debug.Log(direction.eulerAngles.y);
        const float K = 2f;
        // The yaw of the player-to-enemy rotation gives the horizontal unit vector (sin, 0, cos),
        // so the effect lands K units from the player toward the enemy. For example, an enemy
        // straight along +x gives a yaw of 90 and an offset of (2, 0, 0).
        position += new Vector3(K * (float)Mathf.Sin(direction.eulerAngles.y * Mathf.Deg2Rad), 0f, K * (float)Mathf.Cos(direction.eulerAngles.y * Mathf.Deg2Rad));

        Instantiate(ArtilleryStrikeEffect, position, direction);
    }

    public void OnAirStrikeFromEnemyEffect(EventArgs eventArgs)
    {
        if (eventArgs is ActionEventArgs)
        {
            ExecuteWithDelay(eventArgs as ActionEventArgs);
        }

        var position = _player.Robot.transform.position;
        var direction = Quaternion.LookRotation(_enemy.Robot.transform.position - _player.Robot.transform.position, Vector3.up);
        Debug.Log(direction.eulerAngles.y);
        // Placed the same way as the artillery strike but four units out instead of two. An enemy
        // straight along +z gives a yaw of 0 and an offset of (0, 0, 4).
        const float K = 4f;
        position += new Vector3(K * (float)Mathf.Sin(direction.eulerAngles.y * Mathf.Deg2Rad), 0f, K * (float)Mathf.Cos(direction.eulerAngles.y * Mathf.Deg2Rad));
        Instantiate(AirStrikeEffect, position, direction);
    }

    public void OnOrbitalStrikeFromEnemyEffect(EventArgs eventArgs)
    {
        if (eventArgs is ActionEventArgs)
        {
            ExecuteWithDelay(eventArgs as ActionEventArgs);
        }
        var position = _player.Robot.transform.position;
        var direction = Quaternion.LookRotation(_enemy.Robot.transform.position - _player.Robot.transform.position, Vector3.up);
        Debug.Log(direction.eulerAngles.y);
        const float K = 2f;
        position += new Vector3(K * (float)Mathf.Sin(direction.eulerAngles.y * Mathf.Deg2Rad), 0f, K * (float)Mathf.Cos(direction.eulerAngles.y * Mathf.Deg2Rad));
        // Uses its own prefab rather than OrbitalStrikeEffect and is placed two units from the
        // player toward the enemy.
        Instantiate(OrbitalStrikeFromEnemyEffect, position, direction);
    }

    public void OnControlSabotageLine(EventArgs args)
    {
        TwoPointsEventArgs pointArgs = args as TwoPointsEventArgs;
        LineRenderer wire = (Instantiate(ControlSabotageLine, pointArgs.Start, Quaternion.identity) as GameObject).GetComponent<LineRenderer>();
        // Both endpoints come from the args; the spawn position only sets where the object itself
        // sits.
        wire.SetPosition(0, pointArgs.Start);
        wire.SetPosition(1, pointArgs.End);
    }

    public void OnControlSabotageLineFromEnemy(EventArgs args)
    {
        LineRenderer wire = (Instantiate(ControlSabotageLine, _enemy.Robot.transform.position, Quaternion.identity) as GameObject).GetComponent<LineRenderer>();
        // Runs the opposite way from OnPlayerSaboteur's line, from 1.5 units above the enemy to
        // 1.5 units above the player.
        wire.SetPosition(0, _enemy.Robot.transform.position + Vector3.up*1.5f);
        wire.SetPosition(1, _player.Robot.transform.position + Vector3.up * 1.5f);
    }

    private void Update()
    {
        ProcessDelayedActions();
    }

    private void ProcessDelayedActions()
    {
        // Walking backward lets RemoveAt drop an entry without shifting the entries still to be
        // visited. Actions queued during an Invoke are appended past i, so they wait for the next
        // frame.
        for (int i = _delayedActions.Count - 1; i >= 0; i--)
        {
            var actionArgs = _delayedActions[i];
            // For example, an entry queued with 0.6 fires after about 36 frames at 60 frames per
            // second. A Time of zero or less fires on the next Update.
            actionArgs.Time -= Time.deltaTime;
            if (actionArgs.Time <= 0f)
            {
                // The action runs before its entry is removed.
                actionArgs.Action.Invoke();
                _delayedActions.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// No copy is made; the args object itself is stored and later changed.
    /// </summary>
    private void ExecuteWithDelay(ActionEventArgs args)
    {
        _delayedActions.Add(args);
    }
}
