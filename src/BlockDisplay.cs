/*
 * Shows a blocked-weapon overlay of an icon and a progress display. SetWeapon configures both for
 * a weapon and leaves them hidden. OnBlocked shows them and OnUnBlocked hides them. Children are
 * switched on while SetWeapon sets them up, then off again.
 */
using UnityEngine;

public class BlockDisplay : MonoBehaviour
{
    public IconDisplay IconDisplay;
    public ProgressDisplay ProgressDisplay;

    private GameWeapon _weapon;

    private void Start()
    {
        _deactivateChildren( );
    }

    public void SetWeapon( GameWeapon weapon )
    {
        _activateChildren();
        _weapon = weapon;
        this.ProgressDisplay.SetWeapon( weapon );

        // Cannon and rocket launcher show the no-bullets icon, machine gun the overheat icon;
        // other types leave the icon as it was.
        switch (weapon.WeaponType)
        {
            case WeaponType.Cannon:
                this.IconDisplay.SetIconType( BLockIconType.NoBullets );
                break;
            case WeaponType.MachineGun:
                this.IconDisplay.SetIconType( BLockIconType.OverHeat );
                break;
			case WeaponType.RocketLauncher:
				this.IconDisplay.SetIconType( BLockIconType.NoBullets );
				break;
        }
        _deactivateChildren();
    }

    public void OnBlocked()
    {
        _activateChildren();
    }

    public void OnUnBlocked()
    {
        _deactivateChildren( );
    }

    private void _activateChildren()
    {
        IconDisplay.gameObject.SetActive( true );
        ProgressDisplay.gameObject.SetActive( true );
    }

    private void _deactivateChildren()
    {
        IconDisplay.gameObject.SetActive( false );
        ProgressDisplay.gameObject.SetActive( false );
    }
}
