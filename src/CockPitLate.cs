/*
 * Shifts the cockpit each frame by the device tilt. The Y difference axis drives the horizontal
 * offset, and the negated Z axis, scaled 1.5 times more, drives the vertical one. Both offsets are
 * clamped to plus or minus distance and eased in by a Lerp of deltaTime times smooth.
 */
using UnityEngine;

public class CockPitLate : MonoBehaviour {
	public float factor = 100;
    public float smooth = 5;
    public float distance = 110;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
		// Get Values from Device
		var x = InputFilter.DifferenceAxes.y * factor;
		// Example: a Z difference of -1 with factor 100 gives 150, which is clamped to 110.
		var y = -InputFilter.DifferenceAxes.z * factor * 1.5f;
        if (x > distance) {
            x = distance;
        }
        if (x < -distance) {
            x = -distance;
        }
        if (y > distance) {
            y = distance;
        }
        if (y < -distance) {
            y = -distance;
        }
		var finalTilt = new Vector3(x, y, transform.localPosition.z);
		
        transform.localPosition = Vector3.Lerp(transform.localPosition, finalTilt, Time.deltaTime * smooth);
	}
}
