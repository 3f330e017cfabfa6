/// <summary>
/// When the enemy uses it, blocks one weapon slot, alternating slots between uses through the
/// static LastSlot, and unblocks that slot once Context.Time seconds have passed. The timer only
/// advances when Update is called, which PowerUpExecutor does for lasting power-ups on the enemy
/// path. The player path only sends the pulse effect toward the enemy's weapon, alternating through
/// LastEnemySlot.
/// </summary>
internal class ShutdownWeaponPowerUp : BasePowerUp, ILastingPowerUp
{
    private float _timeFromActivation;
    private int _slot;
    private int _enemySlot;

    public static int LastSlot = 0;
    public static int LastEnemySlot;

    public ShutdownWeaponPowerUp(PowerUpContext context) : base(context) { }
    private bool _ended = false;

    public bool End
    {
        get { return _ended; }
    }

    public void ActionOnEnd()
    {
        EventDispatcher.Instance.Dispatch("unblockWeapon", new BlockWeaponEventArgs(_slot));
    }

    public void Update()
    {
        if (_ended)
            return;
        _timeFromActivation += UnityEngine.Time.deltaTime;
        // The comparison is strict, so the unblock fires on the first frame after Context.Time is
        // exceeded.
        if (_timeFromActivation > Context.Time)
        {
            _ended = true;
            ActionOnEnd();
        }
    }

    public override void OnEnemyExecutes()
    {
        // Both statics start at 0 and are shared by every instance, so the first use picks slot 1,
        // the next slot 0, and so on.
        _slot = 1 - LastSlot;
        LastSlot = _slot;
        EventDispatcher.Instance.Dispatch("blockWeapon", new BlockWeaponEventArgs(_slot));
        EventDispatcher.Instance.Dispatch("powerUpPlaySounds", new SoundEventArgs(SoundEventTypes.LockWeapon));
        EventDispatcher.Instance.Dispatch("electroPulseEffect", new WeaponSlotEventArgs((WeaponSlot)_slot, false));
    }

    public override void OnPlayerExecutes(PowerUpExecutor powerUpExecutor)
    {
        _enemySlot = 1 - LastEnemySlot;
        LastEnemySlot = _enemySlot;
        EventDispatcher.Instance.Dispatch("electroPulseEffect", new WeaponSlotEventArgs((WeaponSlot)_enemySlot, true));

        base.OnPlayerExecutes(powerUpExecutor);
    }
}
