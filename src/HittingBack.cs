/*
 * Flashes a panel when the player's health drops, with the flash strength growing with the size of
 * the drop. The flash then fades at two alpha units per second.
 */
using UnityEngine;
using System;

public class HittingBack : MonoBehaviour, IEventListener
{
	const float kHittingLevel = 2.5f;
	const float kFadeOutVelocity = 2f;
	public UIPanelNG Panel;
	float _value;
	float _health = 10f;

	void Start()
	{
		Panel.alpha = _value;
		AddEventHandlers( );
	}

	private void OnDestroy()
	{
		RemoveEventHandlers( );
	}

	void Update()
	{
		float _delta = Time.deltaTime;

		// The value is applied before this frame's fade is taken off.
		Panel.alpha = _value;
		
		if( _value > 0 )
			_value -= _delta * kFadeOutVelocity;

	}

	#region Event Handling
	
	public void AddEventHandlers()
	{
		EventDispatcher.Instance.AddEventHandler( "playerHealthChanged", OnHelthChanged);

	}
	public void RemoveEventHandlers()
	{
		EventDispatcher.Instance.RemoveEventHandler( "playerHealthChanged", OnHelthChanged);
	}
	
	
	
	void OnHelthChanged(EventArgs args)
    {
		HealthChangedEventArgs _eventArgs = args as HealthChangedEventArgs;
		
		// Health is kept at ten times NewHealth and starts at full health, 10, so the first hit
		// flashes as other hits do.
		float _delta = _health - _eventArgs.NewHealth*10;
		_health = _eventArgs.NewHealth*10;
		
		// Only damage adds to the flash; healing is ignored. Example: health from 1.0 to 0.8 gives
		// a delta of 2 and adds 5, which takes 2.5 seconds to fade.
		if( _delta > 0 )
			_value += kHittingLevel*_delta;
	}
	#endregion
}
