/*
 * Reacts to hit events for one player. Projectile, cannon and rocket hits that reach this player's
 * robot become enemyHitted events that carry no Damage value. healthChanged events for this player
 * are forwarded as enemyHealthChanged. The class owns a ClientEnemyShield whose timer advances
 * only through Update. The constructor registers four handlers, and RemoveEventHandlers detaches
 * them.
 */
using System;
using UnityEngine;

public class RemoteControlBehavior : IBehavior, IEventListener
{
	/// <summary>
	/// Its timer advances once per Update call, and nothing else in this class touches it.
	/// </summary>
	private ClientEnemyShield _enemyShield = new ClientEnemyShield();

	public RemoteControlBehavior(BattlePlayer player)
	{
		this.Player = player;
		this.AddEventHandlers();
	}

	public BattlePlayer Player { get; private set; }

	public void Update()
	{
		this._enemyShield.Update();
	}

	public void AddEventHandlers()
	{
		EventDispatcher.Instance.AddEventHandler("projectileHit", new Action<EventArgs>(this.OnHit));
		EventDispatcher.Instance.AddEventHandler("playerCannonHit", new Action<EventArgs>(this.OnCannonHit));
		EventDispatcher.Instance.AddEventHandler("healthChanged", new Action<EventArgs>(this.OnHealthChanged));
		EventDispatcher.Instance.AddEventHandler("playerRocketsHit", new Action<EventArgs>(this.OnPlayerRocketHit));
	}

	public void RemoveEventHandlers()
	{
		EventDispatcher.Instance.RemoveEventHandler("projectileHit", new Action<EventArgs>(this.OnHit));
		EventDispatcher.Instance.RemoveEventHandler("playerCannonHit", new Action<EventArgs>(this.OnCannonHit));
		EventDispatcher.Instance.RemoveEventHandler("healthChanged", new Action<EventArgs>(this.OnHealthChanged));
		EventDispatcher.Instance.RemoveEventHandler("playerRocketsHit", new Action<EventArgs>(this.OnPlayerRocketHit));
	}

	/// <summary>
	/// Counts a hit only when another player fired it and the ray struck this player's robot
	/// collider, and Damage stays at its default of 0.
	/// </summary>
	public void OnHit(EventArgs args)
	{
		ProjectileHitEventArgs projectileHitEventArgs = args as ProjectileHitEventArgs;
		if (projectileHitEventArgs.Projectile.Weapon.Owner != this.Player && projectileHitEventArgs.RaycastHit.collider == this.Player.Robot.Collider)
		{
			EnemyHittedEventArgs enemyHittedEventArgs = new EnemyHittedEventArgs();
			enemyHittedEventArgs.TargerId = this.Player.PlayerID;
			enemyHittedEventArgs.WeaponSlot = projectileHitEventArgs.Projectile.Weapon.Slot;
			enemyHittedEventArgs.WeaponType = projectileHitEventArgs.Projectile.Weapon.WeaponType;
			EventDispatcher.Instance.Dispatch("enemyHitted", enemyHittedEventArgs);
		}
	}

	/// <summary>
	/// Checks only the collider, not the owner, and Damage stays 0 here, whereas
	/// LocalControlBehavior computes it.
	/// </summary>
	public void OnCannonHit(EventArgs args)
	{
		PlayerCannonHitEventArgs playerCannonHitEventArgs = args as PlayerCannonHitEventArgs;
		if (playerCannonHitEventArgs.Raycast.collider == this.Player.Robot.Collider)
		{
			EnemyHittedEventArgs enemyHittedEventArgs = new EnemyHittedEventArgs();
			enemyHittedEventArgs.TargerId = this.Player.PlayerID;
			enemyHittedEventArgs.WeaponSlot = playerCannonHitEventArgs.Weapon.Slot;
			enemyHittedEventArgs.WeaponType = playerCannonHitEventArgs.Weapon.WeaponType;
			EventDispatcher.Instance.Dispatch("enemyHitted", enemyHittedEventArgs);
		}
	}

	/// <summary>
	/// Forwards only healthChanged events whose id matches this player, passing the original args
	/// on as enemyHealthChanged.
	/// </summary>
	public void OnHealthChanged(EventArgs args)
	{
		HealthChangedEventArgs healthChangedEventArgs = args as HealthChangedEventArgs;
		if (healthChangedEventArgs.ConnectUserId == this.Player.PlayerID)
		{
			EventDispatcher.Instance.Dispatch("enemyHealthChanged", args);
		}
	}

	/// <summary>
	/// A rocket counts when it hit this robot's collider or landed in a near-enemy area, and the
	/// near case needs no collider match. This player's own rockets are ignored, and near hits set
	/// IsDirectDamage to false.
	/// </summary>
	private void OnPlayerRocketHit(EventArgs args)
	{
		PlayerRocketHitEventArgs playerRocketHitEventArgs = args as PlayerRocketHitEventArgs;
		if (playerRocketHitEventArgs.RaycastHit.collider == this.Player.Robot.Collider || playerRocketHitEventArgs.IsNearDamage)
		{
			if (playerRocketHitEventArgs.Projectile.Weapon.Owner != this.Player)
			{
				EnemyHittedEventArgs enemyHittedEventArgs = new EnemyHittedEventArgs();
				enemyHittedEventArgs.TargerId = this.Player.PlayerID;
				enemyHittedEventArgs.WeaponSlot = playerRocketHitEventArgs.Projectile.Weapon.Slot;
				enemyHittedEventArgs.WeaponType = playerRocketHitEventArgs.Projectile.Weapon.WeaponType;
				enemyHittedEventArgs.IsDirectDamage = !playerRocketHitEventArgs.IsNearDamage;
				EventDispatcher.Instance.Dispatch("enemyHitted", enemyHittedEventArgs);
			}
		}
	}
}
