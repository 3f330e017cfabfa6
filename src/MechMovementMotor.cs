/*
 * Steers a rigidbody mech toward MovementDirection and points its Head along FacingDirection. On
 * each physics step it sets a yaw rate toward the wanted direction and walks forward at
 * WalkingSpeed only once it faces that way. MoveTowards eases both rates, and the head is set
 * again in LateUpdate.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class MechMovementMotor : MovementMotor
{
    public float WalkingSpeed = 1.5f;
    public float TurningSpeed = 100;
    public float AimingSpeed = 150;
    public Transform Head;

    private Quaternion _headRotation = Quaternion.identity;
    private Vector3 _wallHit;
    private bool _facingInRightDirection;

	void FixedUpdate () 
    {
		try
        {
            Vector3 from = MovementDirection;
            // AngleAroundAxis returns degrees, so 90 degrees off gives 27, which the clamp cuts to
            // about 1.75; the cap holds until the error is under about 5.8 degrees.
            float value = from != Vector3.zero ? AngleAroundAxis(transform.forward, from, Vector3.up) * 0.3f : 0; //0.3f - коэффициент плавности поворота
            Vector3 axisAngularVelocity = Vector3.up * Mathf.Clamp(value, -TurningSpeed * Mathf.Deg2Rad, TurningSpeed * Mathf.Deg2Rad);
            rigidbody.angularVelocity = Vector3.MoveTowards(rigidbody.angularVelocity, axisAngularVelocity, Time.deltaTime * TurningSpeed * Mathf.Deg2Rad * 3); // 3 - коэффициент плавности поворота
            float angle = Vector3.Angle(transform.forward, from);
            // Walking starts under 5 degrees and stops only past 25, so between them the previous
            // choice holds and small wobbles do not toggle it.
            if (_facingInRightDirection && angle > 25)
                _facingInRightDirection = false;

            if (!_facingInRightDirection && angle < 5)
                _facingInRightDirection = true;

            Vector3 targetVelocity;
            if (_facingInRightDirection)
                targetVelocity = transform.forward*WalkingSpeed + rigidbody.velocity.y*Vector3.up;
            else
                targetVelocity = rigidbody.velocity.y*Vector3.up;
            rigidbody.velocity = Vector3.MoveTowards(rigidbody.velocity, targetVelocity, Time.deltaTime*WalkingSpeed*3);//3 - коэффициент плавности  линейного перемещения

            if (FacingDirection != Vector3.zero)
            {
                Quaternion rotTo = Quaternion.LookRotation(FacingDirection);
                _headRotation = Quaternion.RotateTowards(_headRotation, rotTo, AimingSpeed * Time.deltaTime);
                Head.rotation = rotTo;
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("mechMovementMotor Exception: "+ex.Message);
        }
	}

    void LateUpdate()
    {
        if (FacingDirection != Vector3.zero)
        {
            Quaternion rotTo = Quaternion.LookRotation(FacingDirection);
            _headRotation = Quaternion.RotateTowards(_headRotation, rotTo, AimingSpeed * Time.deltaTime);
            // Unity applies animation before LateUpdate, so setting Head here keeps the aim from
            // being overwritten by the animated pose.
            Head.rotation = rotTo;
        }
    }

     
    /// <summary>
    /// функция оп пределению угла
    /// </summary>
    public static float AngleAroundAxis(Vector3 dirA, Vector3 dirB, Vector3 axis)
    {
        // Both vectors are flattened onto the plane perpendicular to axis, and the cross product's
        // direction along axis gives the sign: turning from forward to right about up yields +90.
        dirA = dirA - Vector3.Project(dirA, axis);
        dirB = dirB - Vector3.Project(dirB, axis);

        float angle = Vector3.Angle(dirA, dirB);
        return angle * (Vector3.Dot(axis, Vector3.Cross(dirA, dirB)) < 0 ? -1 : 1);
    }
}
