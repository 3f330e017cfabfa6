/*
 * Fires the cannon on release while zoomed. It ends the zoom, scatters the camera's aim by a
 * random angle that narrows as zoom grows, raycasts, and reports the target point and any hit.
 * Then it spends a shell and moves to arming. Once the magazine is empty it moves to reloading
 * instead, showing the restore button and dispatching battleLockDownLoopOn.
 */
using System;
using UnityEngine;

public class CannonZoomingState : IWeaponState
{
    private GameWeapon _weapon;
	/// <summary>
	/// Spread limits in degrees: R1 at no zoom, R2 at full zoom.
	/// </summary>
	private float R1 = 30f;
	private float R2 = 1f;

    public CannonZoomingState(GameWeapon weapon)
    {
        _weapon = weapon;
    }

    public void Update()
    {
  
    }

    public void OnPress()
    {
  
    }

    public void OnRelease()
    {
        EventDispatcher.Instance.Dispatch("stopZoom", new EventArgs());
        EventDispatcher.Instance.Dispatch("targetMax", null);
        EventDispatcher.Instance.Dispatch("weaponStope", new WeaponShootEventArgs(_weapon.Slot, _weapon.Owner.PlayerID));

        RaycastHit hit;

        // phi picks the direction of the scatter and r1 its size, up to the spread radius scaled
        // by AimingSupportBoost.
        float phi = UnityEngine.Random.Range(0f, 2 * Mathf.PI);
        float A1 = GetSpreadRadius(PlayerAiming.ZoomPercent);
        float r1 = UnityEngine.Random.Range(0f, A1 * PlayerIONetwork.Instance.Player.AimingSupportBoost);

        Vector3 direction = Camera.mainCamera.transform.forward;
        // The two rotations split r1 into a yaw about world up by r1 times sin(phi) and a pitch
        // about world right by r1 times cos(phi).
        direction = Quaternion.AngleAxis(r1 * (float)Math.Sin(phi), Vector3.up) * direction;
        direction = Quaternion.AngleAxis(r1 * (float)Math.Cos(phi), Vector3.right) * direction;

        direction.Normalize();
        Debug.Log("Direction: " + direction.ToString());
		Debug.Log("camera forward: " + Camera.main.transform.forward);

		// The ray starts 2 units ahead of the camera and reaches 100 units; a miss instead puts
		// the trace end 30 units out along the aimed direction.
		if (Physics.Raycast(Camera.mainCamera.transform.position+ direction * 2, direction ,out hit, 100f,-5))
        {
            PlayerCannonHitEventArgs arg = new PlayerCannonHitEventArgs() { Raycast = hit, Weapon = _weapon as CannonGameWeapon};
            
            EventDispatcher.Instance.Dispatch("giveWeaponTargetPointForCannonTrace", new TargetPointEventArgs(hit.point, _weapon.Owner.PlayerID, _weapon.Slot));
            
            EventDispatcher.Instance.Dispatch("playerCannonHit", arg);
        }
        else
        {
            //if hit noting shows the trace to some point in here
            EventDispatcher.Instance.Dispatch("giveWeaponTargetPointForCannonTrace", new TargetPointEventArgs(Camera.mainCamera.transform.position + 30.0f * direction, _weapon.Owner.PlayerID, _weapon.Slot));
        }

        CannonGameWeapon weaponContext = _weapon as CannonGameWeapon;
        weaponContext.Magazine--;

        float value = (float)(CannonGameWeapon.MagazineCapacity - weaponContext.Magazine) / (float)CannonGameWeapon.MagazineCapacity;
        EventDispatcher.Instance.Dispatch("reloadingBarChangedCannon", new ReloadingBarChangedEventArgs((WeaponSlot)_weapon.Slot, weaponContext.Magazine));

        // With MagazineCapacity 3, the first two shots leave 2 and 1 and go to arming; the third
        // leaves 0 and starts reloading.
        if (weaponContext.Magazine > 0)
        {
            EventDispatcher.Instance.Dispatch("weaponChangedIconStatus", new WeaponIconStatusEventArgs(_weapon.Slot, 2));
            _weapon.SetCurrentState(_weapon.GetState(1));
        }
        else
        {

            EventDispatcher.Instance.Dispatch("weaponChangedIconStatus", new WeaponIconStatusEventArgs(_weapon.Slot, 3));

            
            EventDispatcher.Instance.Dispatch("showRestoreButton", new RestoreButtonEventArgs(_weapon.Slot));

            _weapon.SetCurrentState(_weapon.GetState(2));
      
            EventDispatcher.Instance.Dispatch("battleLockDownLoopOn", new BattleLockDownEventArgs(_weapon.Slot));
        }

    }

    public void OnBlock()
    {
        EventDispatcher.Instance.Dispatch("stopZoom", new EventArgs());
        // Unblocking returns to idle, not to zooming, as the zoom view is closed here.
        var newState = _weapon.GetState(4);
        (newState as CannonBlockedState).ReturnState = _weapon.GetState(0);
        _weapon.SetCurrentState(newState);
    }

    public void OnUnBlock()
    {
    }

    public void OnRestore()
    {
    }


    private float GetSpreadRadius(float ZoomPercent)
	{ 
		// Linear from R1 to R2: ZoomPercent 0 gives 30, 0.5 gives 15.5, 1 gives 1.
		return R1-ZoomPercent*(R1-R2);
	}

}
