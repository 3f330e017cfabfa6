/*
 * Fades a panel in while any zoom is active and out otherwise, counting start and stop events so
 * that overlapping zooms need matching stops.
 */
using System;
using UnityEngine;

public class ZoomingBack : MonoBehaviour, IEventListener
{
	private const float kFadeInVelocity = 2f;

	private const float kFadeOutVelocity = 4f;

	public UIPanelNG Panel;

	private float _value;

	private int _zoomingCount;

	private void Start()
	{
		// Starts from zero, so the panel is hidden at first.
		Panel.alpha = _value;
		AddEventHandlers();
	}

	private void OnDestroy()
	{
		RemoveEventHandlers();
	}

	private void Update()
	{
		if (_zoomingCount > 0)
		{
			if (_value < 1f)
			{
				// At 2 per second, a fade from 0 to 1 takes half a second; fading out at 4 per
				// second takes a quarter.
				_value += Time.deltaTime * 2f;
				Panel.alpha = _value;
			}
		}
		else if (_value > 0f)
		{
			_value -= Time.deltaTime * 4f;
			Panel.alpha = _value;
		}
	}

	public void AddEventHandlers()
	{
		EventDispatcher.Instance.AddEventHandler("startZoom", OnStartZoom);
		EventDispatcher.Instance.AddEventHandler("stopZoom", OnStopZoom);
	}

	public void RemoveEventHandlers()
	{
		EventDispatcher.Instance.RemoveEventHandler("startZoom", OnStartZoom);
		EventDispatcher.Instance.RemoveEventHandler("stopZoom", OnStopZoom);
	}

	private void OnStartZoom(EventArgs args)
	{
		_zoomingCount++;
	}

	private void OnStopZoom(EventArgs args)
	{
		_zoomingCount--;
	}
}
