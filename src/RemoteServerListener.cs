/*
 * Forwards local "enemyHitted" events to the fight room as PlayerHitMessage objects and stamps the
 * local user's connect id as the damager. AddEventHandlers and RemoveEventHandlers must be paired
 * so that the subscription is released.
 */
using System;
using UnityEngine;

class RemoteServerListener : IEventListener
{

    private void OnEnemyHitted(EventArgs args)
    {
        // args must be an EnemyHittedEventArgs: the 'as' cast yields null for any other type.
        var hittedArgs = args as EnemyHittedEventArgs;
        var hitMessage = new PlayerHitMessage() { WeaponSlot = hittedArgs.WeaponSlot, IsDirectHit = hittedArgs.IsDirectDamage, WeaponType = hittedArgs.WeaponType, TargetId = hittedArgs.TargerId, DamagerId = PlayerIONetwork.Instance.Player.ConnectUserId };
        // No message is sent while no fight room messenger exists.
        if (PlayerIONetwork.Instance.FightRoomMessenger != null)
        {
            PlayerIONetwork.Instance.FightRoomMessenger.SendMessage(hitMessage);
        }
        
    }

    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("enemyHitted", OnEnemyHitted);
    }

    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("enemyHitted", OnEnemyHitted);
    }

    
    
}
