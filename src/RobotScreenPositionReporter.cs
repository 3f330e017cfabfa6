using UnityEngine;

/// <summary>
/// Sends this object's viewport position, one unit above its pivot, every frame for on-screen
/// indicators.
/// </summary>
public class RobotScreenPositionReporter : MonoBehaviour
{
    private Transform _tr;

    private void Start()
    {
        _tr = transform;
    }

    private void Update()
    {
        var screenPosition = Camera.mainCamera.WorldToViewportPoint(_tr.position + Vector3.up);
        Vector3 fwd = Camera.mainCamera.transform.forward;
        Vector3 toTarget = _tr.position - Camera.mainCamera.transform.position;
        float dot = Vector3.Dot(fwd, toTarget);
        if (dot < 0)
        {
            // object is behind the camera -  mirror its position on the screen to make sure it can be seen
            screenPosition = new Vector3(-screenPosition.x * 10, screenPosition.y, screenPosition.z);
        }
        ScreenPositionEventArgs eventArgs = new ScreenPositionEventArgs(screenPosition);
        EventDispatcher.Instance.Dispatch("enemyScreenPosition", eventArgs);
    }
}
