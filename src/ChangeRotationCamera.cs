using UnityEngine;

/// <summary>
/// Turns the hangar camera to the side of the chosen slot: Slot -1 is the right side, 1 the left
/// and 0 the front.
/// </summary>
public class ChangeRotationCamera : MonoBehaviour
{
	public float Angle = 45.0f;
	public int Slot;

	public void ChangeSide()
	{
		// Only the yaw changes; the pitch the camera has is kept.
		iTween.RotateTo(gameObject, iTween.Hash("rotation", new Vector3(transform.localEulerAngles.x, Slot * Angle, 0), "time", 1.0f, "islocal", true));
	}
}
