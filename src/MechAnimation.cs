/*
 * Blends mech walk and turn clips from the rigidbody's motion. OnEnable pins Idle on layer 0 at
 * speed 0 as a still base pose and puts Walk and both turns on layer 1. FixedUpdate then sets
 * their weights and the walk speed on each physics step.
 */
using UnityEngine;

public class MechAnimation : MonoBehaviour {
	
	public Rigidbody Rigid;
	public AnimationClip Idle;
	public AnimationClip Walk;
	public AnimationClip TurnLeft;
	public AnimationClip TurnRight;
 
	float lastAnimTime;
	
	void OnEnable () {
		
		if(Walk==null)
		{	
			this.enabled = false;
			return;
		}
		Walk.wrapMode = WrapMode.Loop;
		
		animation[Idle.name].layer = 0;
		animation[Idle.name].weight = 1;
		animation[Idle.name].enabled = true;
		animation[Idle.name].speed = 0;

		animation[Walk.name].layer = 1;
		animation[TurnLeft.name].layer = 1;
		animation[TurnRight.name].layer = 1;

		animation[Walk.name].weight = 1;
		animation[TurnLeft.name].weight = 0;
		animation[TurnRight.name].weight = 0;

		animation[Walk.name].enabled = true;
		animation[TurnLeft.name].enabled = true;
		animation[TurnRight.name].enabled = true;

	}
	
	 
	void FixedUpdate () {
        // Yaw rate in degrees per second divided by 100, so 100 deg/s gives full turn weight;
        // speed over 2.5 likewise gives full walk weight at 2.5 units per second.
        float AngularVelocity = Mathf.Abs(Rigid.angularVelocity.y) * Mathf.Rad2Deg / 100;
        float walkingSpeed = Rigid.velocity.magnitude / 2.5f;
        var direction = Mathf.Sign(Rigid.angularVelocity.y);


        var walkState = animation[Walk.name];
        var leftState = animation[TurnLeft.name];
	    var rightState = animation[TurnRight.name];

	    // Walk speed rises from 1 with no turning toward 1.33 times the walk-to-left length ratio
	    // at full turning; the turn clips then copy walk's time to stay in step.
	    walkState.speed = Mathf.Lerp(1, walkState.length/leftState.length*1.33f, AngularVelocity);
	    leftState.time = walkState.time;
	    rightState.time = walkState.time;
	    // The other direction is cleared first, so a clip shared by both turns keeps the weight.
	    (direction < 0 ? rightState : leftState).weight = 0;
	    (direction < 0 ? leftState : rightState).weight = Mathf.Clamp01(AngularVelocity);
	    walkState.weight = Mathf.Clamp01(walkingSpeed);


	    if (walkingSpeed + AngularVelocity > 0.1f)
	    {
            // The phase cycles twice per walk loop: a normalizedTime of 0.5 gives 1.1, wrapped to
            // 0.1.
            float curAnimTime = Mathf.Repeat(walkState.normalizedTime * 2f+0.1f, 1);
            if (curAnimTime < lastAnimTime)
            {
            }
            lastAnimTime = curAnimTime;
	    }
	}
}
