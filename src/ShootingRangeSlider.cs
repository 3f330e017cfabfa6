/*
 * Each frame sets the thumb's and light's height from the slider value.
 */
using UnityEngine;

public class ShootingRangeSlider : MonoBehaviour {
	public UISliderNG Slider;
	public GameObject Thumb;
	public GameObject SpriteLight;

	public Vector2 P1, P2, P3, P4;

	void Update() {
		SetPosition(Slider.sliderValue);
	}

	void SetPosition(float value) {
		float t = value;
		float s = 1.0f - t;
		
		Vector3 p = Thumb.transform.localPosition;
		// Cubic Bézier in y over P1..P4: t 0 gives P1.y, t 1 gives P4.y.
		p.y = s * s * s * P1.y + 3f * t * s * s * P2.y + 3f * s * t * t * P3.y + t * t * t * P4.y;

		Thumb.transform.localPosition = p;
		SpriteLight.transform.localPosition = p;
	}
}
