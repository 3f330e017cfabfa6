/// <summary>
/// One state of a GameWeapon; the weapon forwards the frame and the button and block events to its
/// current state.
/// </summary>
public interface IWeaponState
{
    void Update();

    void OnPress();

    void OnRelease();

    void OnRestore();

    void OnBlock();

    void OnUnBlock();
}
