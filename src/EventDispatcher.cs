/*
 * A lazily created, shared hub that maps event-name strings to multicast Action<EventArgs>
 * delegates. Handlers added under the same name are chained with += and run synchronously in the
 * order they were added. If one handler throws, the handlers after it do not run.
 */
using System;
using System.Collections.Generic;

public class EventDispatcher
{
	private Dictionary<string, Action<EventArgs>> _registeredEvents = new Dictionary<string, Action<EventArgs>>();
	private static EventDispatcher _instance;
	
	public static EventDispatcher Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new EventDispatcher();
			}
			
			return _instance;
		}
	}

	public void Dispatch(string eventName)
	{
		Dispatch(eventName, EventArgs.Empty);
	}

	public void Dispatch(string eventName, EventArgs args)
	{
		// A name stays in the dictionary with a null delegate once all its handlers are removed,
		// so both checks are needed.
		if(_registeredEvents.ContainsKey(eventName) && _registeredEvents[eventName] != null)
		{
			_registeredEvents[eventName](args);
		}
	}

	public void AddEventHandler(string eventName, Action<EventArgs> action)
	{
		if (_registeredEvents.ContainsKey(eventName))
		{
			_registeredEvents[eventName] += action;
		}
		else
		{
			_registeredEvents.Add(eventName, action);
		}
	}

	public void RemoveEventHandler(string eventName, Action<EventArgs> action)
	{
		if (_registeredEvents.ContainsKey(eventName))
		{
			_registeredEvents[eventName] -= action;
		}
	}
}
