/*
 * Places Line on a circle of Radius, with height set by the slider's value and X taken from the
 * circle.
 */
using UnityEngine;

public class RadialPosition : MonoBehaviour
{
	public Transform Line;
	public UISliderNG Slider;
	public float Y;
	public float X;
	public float Radius = 100;
	public float BaseY;
	public float XScale = 1;

    public float DeltaHeight;
	
	void Update()
	{
        float sliderHeigth = Slider.foreground.localScale.y;
        Y = BaseY + (sliderHeigth + DeltaHeight) * Slider.sliderValue;
		// Example: Radius 100 and Y 60 give X = XScale * 80.
		X = XScale * Mathf.Sqrt( Radius*Radius - Y*Y );

		Line.transform.localPosition = new Vector3( X, Y, Line.transform.localPosition.z );
	}
}
