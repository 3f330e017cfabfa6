using UnityEngine;
using System;

public class PrematchingTimer : MonoBehaviour, IEventListener {

	/// <summary>
	/// Tiempo que dura el timer desde que este se inicia
	/// </summary>
	public float WaitSeconds = 15f;
	
	/// <summary>
	/// Variable que lleva el tiempo
	/// </summary>
	private float _timer = 0;
	
	/// <summary>
	/// Variable que indica si el timer esta activado
	/// </summary>
	private Boolean _timerEnabled = false;

	/// <summary>
	/// Registers the event handlers before the first frame update
	/// </summary>
	private void Start()
	{
		// Handlers are added in Start, so a "prematchingTimerStart" dispatched before this
		// object's first frame is not received.
		AddEventHandlers();
	}
	
	void Update()
	{
		if (_timerEnabled)
		{
			_timer -= Time.deltaTime;
			
			// The update is sent before the clamp below, so the last one can carry a slightly
			// negative timer and slider value.
			EventDispatcher.Instance.Dispatch("prematchingTimerUpdate", new PrematchingTimerUpdateEventArgs(_timer, _timer / WaitSeconds));

			// The end event fires once, because the timer disables itself here.
			if (_timer <= 0)
			{
				_timer = 0;
				_timerEnabled = false;
				
				EventDispatcher.Instance.Dispatch("prematchingScreenTimerEnd");
			}
		}
	}

	/// <summary>
	/// Quitar el listener de eventos
	/// </summary>
	private void OnDestroy() 
	{		
		RemoveEventHandlers();
	}

	public void AddEventHandlers()
	{
		EventDispatcher.Instance.AddEventHandler("prematchingTimerStart", OnTimerStart);
		EventDispatcher.Instance.AddEventHandler("prematchingTimerStop", OnTimerStop);
	}
	
	public void RemoveEventHandlers()
	{
		EventDispatcher.Instance.RemoveEventHandler("prematchingTimerStart", OnTimerStart);
		EventDispatcher.Instance.RemoveEventHandler("prematchingTimerStop", OnTimerStop);
	}

	/// <summary>
	/// Cuando se inicia el timer baja el cronometro desde 15 segundos
	/// </summary>
	/// <param name="args">The arguments</param>
	private void OnTimerStart(EventArgs args)
	{
		// A start while already running restarts the countdown from the full WaitSeconds.
		_timer = WaitSeconds;
		_timerEnabled = true;
	}
	
	/// <summary>
	/// Stops the timer.
	/// </summary>
	/// <param name="args">The arguments</param>
	private void OnTimerStop(EventArgs args)
	{
		// Stopping also resets to the full duration and sends no end event.
		_timer = WaitSeconds;
		_timerEnabled = false;
	}
}
