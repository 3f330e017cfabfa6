/*
 * Rotates CameraCenter by a velocity vector in Euler degrees per second: drags add to it, friction
 * shrinks it, and after a quiet spell it drifts on its own. Update keeps a peace timer that resets
 * on mouse down, while dragging, or on the "disturbPeace" event. Past fixed thresholds it starts
 * an idle spin and dispatches slideshow and fullscreen events. Drag input arrives through
 * SetTouchAreaClicked and Drag, which raise a flag that Update reads and then clears at the end of
 * every frame, so a drag only counts in frames where the touch area reported one.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class CameraControl : MonoBehaviour, IEventListener
{
    public const float MaxPeaceTime = 7.0f;
    public const float TimeToSlideShow = 15.0f;
	public const float TimeToFullScreen = 30.0f;
	public const float MinFow = 40;
	public const float MaxFow = 60;

	public float VerticalAngleMin = 10.0f;
	public float VerticalAngleMax = 90.0f;
	
	public float HorizontalAngleMin = 10.0f;
	public float HorizontalAngleMax = 90.0f;
	
	public Transform CameraCenter;

	public float SlowFactor = 0.9f;
	public float MaxSpeed = 10.0f;
	public float MinSpeed = 0.5f;
	private Vector3 EulerAngle;
	
	/// <summary>
	/// Seconds without input.
	/// </summary>
	public float _peaceTime = 0.0f;
	
	private bool dragging;
	private Vector3 lastpos;
	
	private bool touchAreaClicked;
	
	/// <summary>
	/// Degrees per second on each Euler axis: x tilts vertically and y turns horizontally; the
	/// initial -2 on y turns the camera slowly from the first frame.
	/// </summary>
	private Vector3 _speed = new Vector3(0.0f, -2.0f, 0.0f);
	
	public void AddEventHandlers()
	{
		EventDispatcher.Instance.AddEventHandler("disturbPeace", OnDisturbPeace);
	}

	public void RemoveEventHandlers()
	{
		EventDispatcher.Instance.RemoveEventHandler("disturbPeace", OnDisturbPeace);
	}
	
	void OnDisturbPeace(EventArgs args)
	{
		DisturbPeace();
	}
	
	private void Start()
	{
		lastpos = Input.mousePosition;
		Camera.mainCamera.transform.localPosition = new Vector3(0, 0, -4);
		Camera.mainCamera.transform.localRotation = Quaternion.identity;

		AddEventHandlers();
	}
	
	void OnDestroy()
	{
		RemoveEventHandlers();
	}
	
	void Update()
	{
		if (dragging == false)
		{
			_peaceTime += Time.deltaTime;
			
			if (_peaceTime > MaxPeaceTime)
			{
				// A stopped camera is seeded with -1 on y, because a zero vector cannot grow by
				// scaling.
				if (_speed.magnitude == 0.0f)
				{
					_speed = new Vector3(0.0f, -1.0f, 0.0f);
				}
				
				// Grows 1% per frame only at or below MinSpeed: 0.5 becomes 0.505 and growth
				// stops, while the friction below then pulls it back under, so the idle spin
				// hovers around MinSpeed.
				if (_speed.magnitude <= MinSpeed)
				{
					_speed *= 1.01f;
				}
			}
			
            // These dispatch on every frame while their condition holds, not just once.
            if (_peaceTime > TimeToSlideShow && SlideShow.Running == false)
			{
				EventDispatcher.Instance.Dispatch("showOffPanelStartSlideShow", null);
			}

			if (_peaceTime > TimeToFullScreen && !SlideShow.Running)
			{
				EventDispatcher.Instance.Dispatch("timeToFullscreen", null);				
			}
		}
		else
		{
			_peaceTime = 0.0f;
		}

		if (Input.GetMouseButton(0))
		{
			_peaceTime = 0.0f;
		}
		
		// Caps the magnitude at MaxSpeed and keeps the direction; a zero vector normalizes to
		// zero, so a stopped camera stays stopped.
		var newspeed = Mathf.Min(_speed.magnitude, MaxSpeed);

		_speed = _speed.normalized * newspeed;
		EulerAngle = CameraCenter.localRotation.eulerAngles + _speed * Time.deltaTime;		
		// Roll is forced to zero and the vertical angle is clamped through Limit.
		EulerAngle.Set(Limit(EulerAngle.x, VerticalAngleMin, VerticalAngleMax), EulerAngle.y, 0);

        // Exact comparison works because clamping returns the bound itself; at either vertical
        // stop the vertical speed is dropped so it does not keep pushing against the limit.
        if (EulerAngle.x == VerticalAngleMin || EulerAngle.x == VerticalAngleMax)
        {
            _speed = new Vector3(
                0, _speed.y, _speed.z
                );
        }

		CameraCenter.localRotation = Quaternion.Euler(EulerAngle);
	
		
		if (dragging == false)
		{
			if (touchAreaClicked && (Input.GetMouseButton(0) || Input.touchCount == 1))
			{
				dragging = true;
			}
			else
			{
				var factor = SlowFactor;

				if (_speed.magnitude < MinSpeed)
				{
					factor = 1.0f;
				}
				
				// Friction is scaled by frame time and multiplied by MaxFow (60): with SlowFactor
				// 0.9 at 60 fps, 1 - 0.1 * 60 / 60 = 0.9 per frame. Below MinSpeed the factor is
				// 1, so there is no decay.
				var decreasespeed = 1.0f - (1.0f - factor) * MaxFow * Time.deltaTime;
				_speed *= decreasespeed;
			}
		}
		else
		{
			Vector3 delta = Vector3.zero;		
			
			if (touchAreaClicked && Input.touchCount == 1)
			{
				// Only single-touch drags produce a delta, amplified 8 times; a mouse drag leaves
				// it zero.
				delta = new Vector3(Input.touches[0].deltaPosition.x, Input.touches[0].deltaPosition.y, 0) * 8;
			}
			
			// Screen y drives tilt with its sign flipped, and screen x drives turn, normalized to
			// a 1280x720 reference. For example, a 10-pixel horizontal swipe gives 10 * 8 = 80,
			// and 80 * 1280 / 1280 = 80 on a 1280-wide screen; a quarter of that, 20, is added to
			// y speed.
			delta.Set((-delta.y * 720)/Screen.height , (delta.x * 1280) / Screen.width ,0);
			
			_speed +=  delta / 4;
			
			// Dragging ends when the touch area did not report this frame, or when no button or
			// touch remains.
			if (!touchAreaClicked || (!Input.GetMouseButton(0) && Input.touchCount == 0))
			{				
				dragging = false;
			}
		}
		
		// Holding the mouse without dragging brakes harder: 1 - 0.02 * 60 / 60 = 0.98, so 2% per
		// frame at 60 fps.
		if (Input.GetMouseButton(0) && !dragging)
		{
			var decreasespeed = 1.0f - (1.0f - 0.98f) * MaxFow * Time.deltaTime;
			_speed *= decreasespeed;
			
			_peaceTime = 0;
		}

		lastpos = Input.mousePosition;
		// Reset each frame; Drag must set it again for drag input to keep counting.
		touchAreaClicked = false;
	}

	/// <summary>
	/// Maps an Euler angle from 0–360 to -180–180 before clamping: 350 becomes -10, which is then
	/// raised to a minimum of 10.
	/// </summary>
	float Limit(float value, float min, float max)
	{
		if (value > 180)
		{
			value -= 360.0f;
		}
		
		return Mathf.Max(Mathf.Min(value, max), min);
	}
	
	public void SetTouchAreaClicked()
	{
		touchAreaClicked = true;
	}
	
	public void ResetSpeed()
	{
		_speed = Vector3.zero;
	}

	public void Drag(Vector2 delta)
	{
		SetTouchAreaClicked();
	}
	
	public void DisturbPeace()
	{
		_peaceTime = 0.0f;
	}
}
