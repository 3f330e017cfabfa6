/*
 * Spreads the parts of an aiming reticle outward while targeting is active and pulls them back
 * when it ends. Begin and stop events keep a count of active targets, and a max event jumps
 * straight to full spread. Update moves a 0..1 spread value toward its goal and places each part
 * at its cached rest position plus an offset scaled by that value.
 */
using UnityEngine;
using System;

public class MechTarget : MonoBehaviour, IEventListener
{
	const float kValue = 20;
	const float kVelocity = 2f;
	public GameObject TargetTop;
	public GameObject TargetLeft;
	public GameObject TargetRight;
	public GameObject TargetLeftSide;
	public GameObject TargetRightSide;

	/// <summary>
	/// Number of targetBegin events not yet matched by a targetStop event.
	/// </summary>
	int _fireCount;
	/// <summary>
	/// Spread amount, kept between 0 and 1.
	/// </summary>
	float _value;

	Vector3 _targetTopPostition;
	Vector3 _targetLeftPostition;
	Vector3 _targetRightPostition;
	Vector3 _targetLeftSidePostition;
	Vector3 _targetRightSidePostition;

	void Start()
	{

		// Rest positions; every frame the parts are placed relative to these, so offsets never
		// accumulate.
		_targetTopPostition = TargetTop.transform.localPosition;
		_targetLeftPostition = TargetLeft.transform.localPosition;
		_targetRightPostition = TargetRight.transform.localPosition;
		_targetLeftSidePostition = TargetLeftSide.transform.localPosition;
		_targetRightSidePostition = TargetRightSide.transform.localPosition;

		AddEventHandlers( );
	}

	private void OnDestroy()
	{
		RemoveEventHandlers( );
	}

	void Update()
	{
		float _delta = Time.deltaTime;
        float _step = _delta * kVelocity;

		// While any target is active the spread grows at 2 per second, otherwise it shrinks at the
		// same rate; 0.25 s of growth from rest gives 0.5.
		if( _fireCount > 0 )
			_value = _value < 1 ? _value + _step : 1;
		else
			_value = _value > 0 ? _value - _step : 0;

        if (_value > 1)
            _value = 1;

        if (_value < 0)
            _value = 0;

		// At full spread the top part rises 20 units, the left and right parts move 17.32 sideways
		// and 10 down, and the side parts move 20 sideways.
		TargetTop.transform.localPosition = new Vector3( _targetTopPostition.x, _targetTopPostition.y + _value * kValue, _targetTopPostition.z );
		TargetLeft.transform.localPosition = new Vector3(_targetLeftPostition.x - _value * kValue * 0.866f ,_targetLeftPostition.y - _value * kValue * 0.5f, _targetLeftPostition.z);
		TargetRight.transform.localPosition = new Vector3(_targetRightPostition.x + _value * kValue * 0.866f, _targetRightPostition.y - _value * kValue * 0.5f, _targetRightPostition.z);

		TargetLeftSide.transform.localPosition = new Vector3(_targetLeftSidePostition.x - _value* kValue, _targetLeftSidePostition.y, _targetLeftSidePostition.z);
		TargetRightSide.transform.localPosition = new Vector3(_targetRightSidePostition.x + _value* kValue, _targetRightSidePostition.y, _targetRightSidePostition.z);


	}
	#region Event Handling
	
	public void AddEventHandlers()
	{
		EventDispatcher.Instance.AddEventHandler( "targetBegin", OnTargetBegin);
		EventDispatcher.Instance.AddEventHandler( "targetStop", OnTargetEnd );
		EventDispatcher.Instance.AddEventHandler( "targetMax", OnTargetMax );

	}
	public void RemoveEventHandlers()
	{
		EventDispatcher.Instance.RemoveEventHandler( "targetBegin", OnTargetBegin);
		EventDispatcher.Instance.RemoveEventHandler( "targetStop", OnTargetEnd );
		EventDispatcher.Instance.RemoveEventHandler( "targetMax", OnTargetMax);
	}
	
	
	
	void OnTargetBegin(EventArgs args)
    {
		_fireCount ++;
	}

	void OnTargetEnd(EventArgs args)
	{
		_fireCount --;
	}

	/// <summary>
	/// Jumps straight to full spread. It holds only while _fireCount is positive; otherwise it
	/// starts shrinking the next frame.
	/// </summary>
	void OnTargetMax(EventArgs args)
	{
		_value = 1;
	}
	#endregion
}
