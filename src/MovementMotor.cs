/*
 * Holds the direction vectors that aiming and AI code write and motor subclasses read.
 */
using UnityEngine;

public class MovementMotor : MonoBehaviour
{
    [HideInInspector]
    public Vector3 MovementDirection;
    [HideInInspector]
    public Vector3 MovementTarget;
    [HideInInspector]
    public Vector3 FacingDirection;
}
