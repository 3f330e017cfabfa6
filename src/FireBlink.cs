/*
 * Blinks a sprite by toggling its alpha between zero and full every 0.3 seconds.
 */
using UnityEngine;

public class FireBlink : MonoBehaviour
{
	void Start () 
	{
	
	}

	void OnDestroy()
	{

	}

	public const float kBlinkTime = 0.3f;
	float _timer;
	public UISprite Sprite;

	void Update () 
	{
		float delta = Time.deltaTime;
		_timer -= delta;
		if (_timer > 0f)
			return;

		// _timer starts at zero, so the first Update toggles at once.
		_timer = kBlinkTime;
		var color = Sprite.color;
		color.a = (color.a > 0f) ? 0 : 255;
		Sprite.color = color;
	}
}
