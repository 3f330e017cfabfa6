/*
 * Each frame points the motor's facing horizontally from the mech toward the main camera.
 */
using System;
using UnityEngine;
 

public class RobotAiming : MonoBehaviour
{
    public MovementMotor Motor;
    public Transform MechTransform;

     

    void Update()
    {

        Motor.FacingDirection = Camera.main.transform.position - MechTransform.position;
        Motor.FacingDirection.y = 0;
        Motor.FacingDirection.Normalize();
    }
}
