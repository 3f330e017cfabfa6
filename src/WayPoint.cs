/*
 * Draws the waypoint in the Scene view as a blue wire sphere of radius 0.5, raised half a unit.
 */
using UnityEngine;

public class WayPoint : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}

    void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(transform.position + new Vector3(0, 0.5f, 0), 0.5f);
    }
}
