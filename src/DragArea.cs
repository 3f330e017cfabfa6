/*
 * Turns input on the touch area into camera drags, pinch zoom, and "click" or "doubleClick"
 * events. Update records whether the latest input used one touch and how far a touch moved;
 * OnClick reads both to reject pinches and swipes.
 */
using UnityEngine;



public class DragArea : MonoBehaviour
{
	public CameraControl CameraControl;
	public float ZoomThreshhold = 2.0f;
	
	private bool onetouch = false;
	private float touchMagnitude;
	private float _doubleClickTime = 0.5f;
	private float pressTime;
	private Vector2 press;

	private float lastClicked = 0.0f;
	
	void OnDrag (Vector2 delta)
	{
		CameraControl.Drag(delta);

		EventDispatcher.Instance.Dispatch("drag", null);
	}
	
	void OnPress (bool ispressed)
	{
		if (ispressed)
		{
			pressTime = Time.time;	
		}
	}
	
	void OnClick ()
	{
		// Clicks count only after single-finger or mouse input, and a touch that moved more than 5
		// pixels between press and release counts as a swipe.
		if (!onetouch)
			return;
		if (onetouch && touchMagnitude > 5)
			return;

		float time = Time.time;
		
		// A second click within 0.5 s of the last is a double click; resetting lastClicked makes a
		// third tap start a new pair.
		if (time - lastClicked < _doubleClickTime)
		{
			lastClicked = 0;
			EventDispatcher.Instance.Dispatch("doubleClick", null);
			return;
		}
		// Presses held 0.5 s or longer do not count as clicks.
		if (time - pressTime < 0.5f)
		{
			lastClicked = time;
			EventDispatcher.Instance.Dispatch("click", null);			
		}
	}
	
	void Update()
	{
		if (Input.GetMouseButton(0))
		{
			onetouch = true;
		}
		
		if (Input.touchCount == 2)
		{
			Touch touch = Input.touches[0];
			Touch touch2 = Input.touches[1];
			
			if (touch.phase == TouchPhase.Moved || touch2.phase == TouchPhase.Moved)
			{
				float currentDistance = Vector2.Distance(touch.position, touch2.position);
				float lastDistance = Vector2.Distance(touch.position - touch.deltaPosition, touch2.position - touch2.deltaPosition);
				
				float diff = currentDistance - lastDistance;

				if (Mathf.Abs(diff) > ZoomThreshhold)
				{
					// The field of view changes by 5 degrees per second for each pixel of distance
					// change and is kept within 40–60; spreading the fingers gives a positive diff
					// and lowers the field of view.
					float newfow = Camera.mainCamera.fieldOfView - diff * 5.0f * Time.deltaTime;
					Camera.mainCamera.fieldOfView = Mathf.Min(Mathf.Max(40, newfow), 60);
				}
			}
			onetouch = false;			
		}
		
		if (Input.touchCount == 1)
		{
			if (Input.touches[0].phase == TouchPhase.Ended)
			{
				touchMagnitude = (Input.touches[0].position - press).magnitude;
			}
			if (Input.touches[0].phase == TouchPhase.Began)
			{
				press = Input.touches[0].position;
			}
			onetouch = true;
		}
	
	}
}
