/*
 * Drives a two-door box reveal. Close puts both doors back at fixed local positions, re-enables
 * the push button's collider and dims the three glows. The push handler announces
 * "pushHerePressed" through EventDispatcher, then uses iTween to slide the doors apart after a
 * one-second delay while the glows fade in.
 */
using UnityEngine;

public class BoxAnimation : MonoBehaviour
{
	public Transform TopDoor;
	public Transform BottomDoor;
	public UISprite TopGlow;
	public UISprite BottomGlow;
	public UISprite PushGlow;
	public GameObject PushButton;

	
	// Use this for initialization
	void Awake ()
	{	
		// The closed positions must be set before the Close call below, which reads them; opening
		// moves each door 450 units away from its closed position.
		_topDoorClosedPosition = new Vector3(0, 158, 0);
		_bottomDoorClosedPosition = new Vector3(0, -158, 0);
		Close();
	}
	
	private void OnEnable()
	{
		Close();
	}
	
	public void Close()
	{
		TopDoor.localPosition = _topDoorClosedPosition;
		BottomDoor.localPosition = _bottomDoorClosedPosition;
		PushButton.collider.enabled = true;
		TopGlow.alpha = 0.01f;
		BottomGlow.alpha = 0.01f;	
		PushGlow.alpha = 0.01f;
	}
	
	private void OnPushPressed()
	{
		EventDispatcher.Instance.Dispatch( "pushHerePressed", null );
		
		// Disabling the collider blocks further presses until Close runs again.
		PushButton.collider.enabled = false;
		
		Debug.Log("push");
		iTween.MoveTo( TopDoor.gameObject,
			iTween.Hash("position",_topDoorClosedPosition + Vector3.up * _openDistance ,
				"islocal",true,
				"time",_animationTime,
				"easetype","easeInQuart",
				"delay",1.0f
				)
			);
		
		iTween.MoveTo( BottomDoor.gameObject,
			iTween.Hash("position",_bottomDoorClosedPosition + Vector3.up * -_openDistance ,
				"islocal",true,
				"time",_animationTime,
				"easeType","easeInQuart",
				"delay",1.0f
				)
			);
		
		// iTween calls OnAnimationUpdate by name on this object every frame with a value rising
		// from 0 to 1 over one second, which fades in all three glows together.
		iTween.ValueTo( gameObject, iTween.Hash( "from", 0.0f, "to", 1.0f, "time", 1.0f, "onupdate", "OnAnimationUpdate" ) );
	}
	
	private void OnAnimationUpdate( float newvalue )
	{
		TopGlow.alpha = newvalue;
		BottomGlow.alpha = newvalue;
		PushGlow.alpha = newvalue;
	}
	
	private Vector3 _topDoorClosedPosition;
	private Vector3 _bottomDoorClosedPosition;
	private float _openDistance = 450;
	private float _animationTime = 1.0f;
}
