/*
 * Bobs an object vertically around the local position it had when enabled, and puts it back there
 * on disable.
 */
using UnityEngine;
public class ArrowAnimation : MonoBehaviour {
	
	public const float MaxTime = 0.6f;
	public bool Horizontal = true;
	public float MoveBy = 1f;
	public Space Space;

	float _timer = MaxTime;
	float _value;
	bool _direct = true;
	Vector3 _position ;

	void OnEnable()
	{
		_position = transform.localPosition;
	}

	void OnDisable()
	{
		transform.localPosition = _position;
	}

	void Update ()
	{
		_timer -= Time.deltaTime;
		if(_timer < 0f)
		{
			_direct = !_direct;
			_timer = MaxTime;
		}

		// The direction flips each time the timer wraps, so the downward offset falls from 20 to 0
		// over 0.6 s and then rises back to 20; at _timer 0.3 it is 0.3 / 0.6 * 20 = 10.
		_value = (_direct ? _timer :  MaxTime - _timer) / MaxTime * 20;

		Vector3 position = _position;
		position.y -= _value;
		transform.localPosition = position;
	}
}
