/*
 * Turns an arrow toward the enemy's screen position and animates two enemy health bars, both fed
 * by dispatcher events. The position event sets a target angle that Update approaches smoothly by
 * the shorter way round. On a health drop the main bar jumps to the new value and the white bar
 * drains after it. On a rise both ease upward together.
 */
using UnityEngine;
using System;

public class HealthArrow : MonoBehaviour, IEventListener
{
    public UISliderNG SlideBar;
    public UISliderNG SlideBarWhite;
    private bool _increase;

    private Transform _slideBarTransform;

	public float CircleRadius = .25f;
    
    /// <summary>
    /// Latest enemy health from the health event; both bars move toward it.
    /// </summary>
    private float _targetPercent = 1;

    private Vector3 _center = new Vector3( .5f, .5f, 0 );

    private void Start()
    {
		AddEventHandlers( );
        _slideBarTransform = transform;
    }

	private void OnDestroy()
	{
		RemoveEventHandlers( );
	}

    /// <summary>
    /// ZAngle is the target arrow angle in degrees; SmoothedAngle is the angle actually shown.
    /// </summary>
    float ZAngle;
    float SmoothedAngle;
	private void Update( )
	{
		// Each frame closes a tenth of the shortest remaining turn, so a 90 degree change shows 9
		// degrees in the first frame.
		SmoothedAngle += CalculateDeltaAngle(SmoothedAngle, ZAngle)/10;
		_slideBarTransform.localRotation = Quaternion.Euler( 0, 0, SmoothedAngle );

        if (_increase)
        {
            SlideBar.sliderValue += (_targetPercent - SlideBar.sliderValue) * 0.01f;
            SlideBarWhite.sliderValue = SlideBar.sliderValue;
        }
        else
        {
            HealthToProgressBarValueSmooth(_targetPercent, SlideBarWhite);
        }
	}

	/// <summary>
	/// Returns the signed turn between two angles by the shorter way. Example: from 350 to 10 the
	/// raw difference is -340, below -180, so the result is 360 - 340 = 20.
	/// </summary>
	private float CalculateDeltaAngle(float from, float to)
	{
		float _fromAngle = NormalizeAngle(from);
		float _toAngle = NormalizeAngle(to);

		float _diff = _toAngle - _fromAngle;

		float _diffAbs = Math.Abs(_diff);

		if (_diff > 180)
			_diff = -NormalizeAngle(360 - _diffAbs);
		else if (_diff < -180)
			_diff = NormalizeAngle(360 - _diffAbs);

		return _diff;
	}

	private float NormalizeAngle(float angle)
	{
		return angle > 360 ? NormalizeAngle(angle - 360) : angle < 0 ? NormalizeAngle(angle + 360) : angle;
	}
	#region Event Handling

	public void AddEventHandlers()
	{
		EventDispatcher.Instance.AddEventHandler( "enemyScreenPosition", OnEnemyViewportPositionReceived );
		EventDispatcher.Instance.AddEventHandler( "enemyHealthChanged", OnEnemyHealthChanged );

	}
	public void RemoveEventHandlers()
	{
		EventDispatcher.Instance.RemoveEventHandler( "enemyScreenPosition", OnEnemyViewportPositionReceived );
		EventDispatcher.Instance.RemoveEventHandler( "enemyHealthChanged", OnEnemyHealthChanged );
	}



    private void OnEnemyViewportPositionReceived(EventArgs args)
    {
		ScreenPositionEventArgs _eventArgs = args as ScreenPositionEventArgs;

		Vector3 _ePos = _eventArgs.Position;

		// Within CircleRadius of (0.5, 0.5) the arrow is turned to 0 instead of toward the enemy.
		if( Vector3.Distance(_ePos, _center) < CircleRadius )
        {
			ZAngle = 0;
			return;
		}

		// Subtracting 90 degrees makes an enemy straight above the centre give 0 and one straight
		// to the right give -90.
		var _angle = Math.Atan2( _ePos.y - _center.y, _ePos.x - _center.x );
		ZAngle = (float)_angle * Mathf.Rad2Deg - 90;
	}

    private void OnEnemyHealthChanged(EventArgs args)
    {
        HealthChangedEventArgs _eventArgs = args as HealthChangedEventArgs;
        // A rise above either the last target or the shown bar eases both bars upward. Otherwise
        // the main bar drops at once and the white bar trails behind.
        if (_eventArgs.NewHealth > _targetPercent || _eventArgs.NewHealth > SlideBar.sliderValue)
        {
            _increase = true;
        }
        else
        {
            _increase = false;
            SlideBar.sliderValue = _eventArgs.NewHealth;
        }
        _targetPercent = _eventArgs.NewHealth;
        
    }

    /// <summary>
    /// Drains the bar at 0.2 per second while it is above the target, then snaps it onto the target
    /// once it has reached or passed it.
    /// </summary>
    private void HealthToProgressBarValueSmooth(float targetPercent, UISliderNG progressBar)
    {
        if (progressBar == null) return;

        if (targetPercent >= progressBar.sliderValue)
        {
            progressBar.sliderValue = targetPercent;
            return;
        }

        progressBar.sliderValue -= 0.2f * Time.deltaTime;
    }
}
#endregion
