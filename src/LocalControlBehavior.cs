/*
 * Keeps one player's health locally and drives it entirely through dispatcher events. Machine gun,
 * cannon and rocket hit events become enemyHitted events, with damage taken from GameEconomics.
 * The same object listens for enemyHitted, subtracts the damage of each one it receives, and sets
 * Health to CurrentHealth divided by MaxHealth. Setting Health dispatches threshold events and
 * healthChanged, and healthChanged comes back here and is forwarded as enemyHealthChanged. The
 * constructor registers eight handlers, and RemoveEventHandlers detaches them.
 */
using System;
using UnityEngine;

public class LocalControlBehavior : IBehavior, IEventListener
{
	public const string TrainBot = "train-bot";

	/// <summary>
	/// Backing field for Health, a fraction of MaxHealth where 1 means full.
	/// </summary>
	private float _health;

	/// <summary>
	/// Set from ArmorPoints on equipmentReceived and 0 before that, so an earlier hit gives Health
	/// = -damage / 0, which is negative infinity and trips both threshold events.
	/// </summary>
	public float MaxHealth;

	public float CurrentHealth;

	public LocalControlBehavior(BattlePlayer player)
	{
		this.Player = player;
		this.AddEventHandlers();
	}

	public BattlePlayer Player { get; private set; }

	/// <summary>
	/// Counts every playerMachineGunHit as a hit on this player, with no collider or owner check.
	/// Damage uses gear level 0, and WeaponType stays at its default. The as-cast result is used
	/// unchecked, so the payload must be a PlayerMachineGunHitEventArgs.
	/// </summary>
	public void OnHit(EventArgs args)
	{
		PlayerMachineGunHitEventArgs playerMachineGunHitEventArgs = args as PlayerMachineGunHitEventArgs;
		EnemyHittedEventArgs enemyHittedEventArgs = new EnemyHittedEventArgs();
		enemyHittedEventArgs.TargerId = this.Player.PlayerID;
		enemyHittedEventArgs.WeaponSlot = playerMachineGunHitEventArgs.Projectile.Weapon.Slot;
		enemyHittedEventArgs.Damage = GameEconomics.Instance.DamagePerShot(WeaponType.MachineGun, 0);
		EventDispatcher.Instance.Dispatch("enemyHitted", enemyHittedEventArgs);
	}

	/// <summary>
	/// Does nothing per frame, because health changes only through events.
	/// </summary>
	public void Update()
	{
	}

	/// <summary>
	/// Called once by the constructor; RemoveEventHandlers undoes it with equal delegates for the
	/// same eight methods.
	/// </summary>
	public void AddEventHandlers()
	{
		EventDispatcher.Instance.AddEventHandler("playerMachineGunHit", new Action<EventArgs>(this.OnHit));
		EventDispatcher.Instance.AddEventHandler("playerCannonHit", new Action<EventArgs>(this.OnCannonHit));
		EventDispatcher.Instance.AddEventHandler("healthChanged", new Action<EventArgs>(this.OnHealthChanged));
		EventDispatcher.Instance.AddEventHandler("playerRocketsHit", new Action<EventArgs>(this.OnPlayerRocketHit));
		EventDispatcher.Instance.AddEventHandler("enemyHitted", new Action<EventArgs>(this.OnEnemyHitted));
		EventDispatcher.Instance.AddEventHandler("equipmentReceived", new Action<EventArgs>(this.OnEquipmentReceived));
		EventDispatcher.Instance.AddEventHandler("startShootingRange", new Action<EventArgs>(this.OnStartShootingRange));
		EventDispatcher.Instance.AddEventHandler("shootingRangeBotResetHealth", new Action<EventArgs>(this.OnResetHealth));
	}

	/// <summary>
	/// Resets to full health at the armor points for the mech's upgrade level. For example, if
	/// ArmorPoints(3) returns 500, then MaxHealth and CurrentHealth become 500 and Health becomes
	/// 1, which dispatches healthChanged.
	/// </summary>
	private void OnEquipmentReceived(EventArgs obj)
	{
		EquipmentResponseEventArgs equipmentResponseEventArgs = obj as EquipmentResponseEventArgs;
		uint upgradeLevel = equipmentResponseEventArgs.MechContext.UpgradeLevel;
		this.MaxHealth = GameEconomics.Instance.ArmorPoints((int)upgradeLevel);
		this.CurrentHealth = this.MaxHealth;
		this.Health = 1f;
	}

	/// <summary>
	/// Health is not clamped. For example, with MaxHealth 500 a 60-damage hit leaves 440 and Health
	/// 0.88, which fires botHealthLess90, and overkill gives a negative fraction.
	/// </summary>
	private void OnEnemyHitted(EventArgs obj)
	{
		EnemyHittedEventArgs enemyHittedEventArgs = obj as EnemyHittedEventArgs;
		this.CurrentHealth -= enemyHittedEventArgs.Damage;
		this.Health = this.CurrentHealth / this.MaxHealth;
	}

	/// <summary>
	/// Detaches the same eight handlers; without this call, any delegates the dispatcher still
	/// holds keep invoking this object.
	/// </summary>
	public void RemoveEventHandlers()
	{
		EventDispatcher.Instance.RemoveEventHandler("playerMachineGunHit", new Action<EventArgs>(this.OnHit));
		EventDispatcher.Instance.RemoveEventHandler("playerCannonHit", new Action<EventArgs>(this.OnCannonHit));
		EventDispatcher.Instance.RemoveEventHandler("healthChanged", new Action<EventArgs>(this.OnHealthChanged));
		EventDispatcher.Instance.RemoveEventHandler("playerRocketsHit", new Action<EventArgs>(this.OnPlayerRocketHit));
		EventDispatcher.Instance.RemoveEventHandler("enemyHitted", new Action<EventArgs>(this.OnEnemyHitted));
		EventDispatcher.Instance.RemoveEventHandler("equipmentReceived", new Action<EventArgs>(this.OnEquipmentReceived));
		EventDispatcher.Instance.RemoveEventHandler("startShootingRange", new Action<EventArgs>(this.OnStartShootingRange));
		EventDispatcher.Instance.RemoveEventHandler("shootingRangeBotResetHealth", new Action<EventArgs>(this.OnResetHealth));
	}

	/// <summary>
	/// Refills to MaxHealth; setting Health to 1 dispatches healthChanged again.
	/// </summary>
	private void OnResetHealth(EventArgs args)
	{
		this.CurrentHealth = this.MaxHealth;
		this.Health = 1f;
	}

	private void OnStartShootingRange(EventArgs obj)
	{
	}

	/// <summary>
	/// Counts a cannon hit only when the ray struck this player's robot collider, and damage uses
	/// the firing weapon's gear level.
	/// </summary>
	public void OnCannonHit(EventArgs args)
	{
		PlayerCannonHitEventArgs playerCannonHitEventArgs = args as PlayerCannonHitEventArgs;
		if (playerCannonHitEventArgs.Raycast.collider == this.Player.Robot.Collider)
		{
			WeaponContext context = playerCannonHitEventArgs.Weapon.GetContext();
			float damage = GameEconomics.Instance.DamagePerShot(WeaponType.Cannon, (int)context.GearLevel);
			EnemyHittedEventArgs enemyHittedEventArgs = new EnemyHittedEventArgs();
			enemyHittedEventArgs.TargerId = this.Player.PlayerID;
			enemyHittedEventArgs.WeaponSlot = playerCannonHitEventArgs.Weapon.Slot;
			enemyHittedEventArgs.WeaponType = playerCannonHitEventArgs.Weapon.WeaponType;
			enemyHittedEventArgs.Damage = damage;
			EventDispatcher.Instance.Dispatch("enemyHitted", enemyHittedEventArgs);
		}
	}

	/// <summary>
	/// Forwards only healthChanged events with this player's id, reusing the same args; the Health
	/// setter's own healthChanged carries this id, so it is forwarded too.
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
	/// Every set dispatches events, not only the first threshold crossing. For example, 0.5 fires
	/// botHealthLess90 and healthChanged, and -0.1 fires botHealthLess90, botHealthLess0 and
	/// healthChanged.
	/// </summary>
	public float Health
	{
		get
		{
			return this._health;
		}
		set
		{
			this._health = value;
			if (this._health <= 0.9f)
			{
				EventDispatcher.Instance.Dispatch("botHealthLess90", new EventArgs());
			}
			if (this._health <= 0f)
			{
				EventDispatcher.Instance.Dispatch("botHealthLess0", new EventArgs());
			}
			HealthChangedEventArgs healthChangedEventArgs = new HealthChangedEventArgs();
			healthChangedEventArgs.ConnectUserId = this.Player.PlayerID;
			healthChangedEventArgs.NewHealth = this._health;
			EventDispatcher.Instance.Dispatch("healthChanged", healthChangedEventArgs);
		}
	}

	/// <summary>
	/// Ignores only rockets fired by this player and has no collider check. A ray hit on the
	/// near-enemy area sets IsDirectDamage to false, and direct and near hits both use gear-0
	/// rocket damage.
	/// </summary>
	private void OnPlayerRocketHit(EventArgs args)
	{
		PlayerRocketHitEventArgs playerRocketHitEventArgs = args as PlayerRocketHitEventArgs;
		if (playerRocketHitEventArgs.Projectile.Weapon.Owner != this.Player)
		{
			float damage = GameEconomics.Instance.DamagePerShot(WeaponType.RocketLauncher, 0);
			EnemyHittedEventArgs enemyHittedEventArgs = new EnemyHittedEventArgs();
			enemyHittedEventArgs.TargerId = this.Player.PlayerID;
			enemyHittedEventArgs.WeaponSlot = playerRocketHitEventArgs.Projectile.Weapon.Slot;
			enemyHittedEventArgs.WeaponType = playerRocketHitEventArgs.Projectile.Weapon.WeaponType;
			enemyHittedEventArgs.IsDirectDamage = !playerRocketHitEventArgs.IsNearDamage;
			enemyHittedEventArgs.Damage = damage;
			EventDispatcher.Instance.Dispatch("enemyHitted", enemyHittedEventArgs);
		}
	}
}
