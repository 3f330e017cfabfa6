/*
 * Plays a random clip from Clips every Delay seconds until "endGame" arrives, which stops it for
 * good.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandomClipLooped : MonoBehaviour, IEventListener
{
	public List<AudioClip> Clips;
	private float _fromLastPlay;
	public float Delay = 1f;

	private bool _enabled = true;

	private void Update()
	{
		if (_enabled == false)
			return;
		_fromLastPlay += Time.deltaTime;
		if (_fromLastPlay >= Delay)
		{
			// Resetting to zero drops any overshoot. With a Delay of 1, the first clip starts
			// about one second after start.
			_fromLastPlay = 0;
			audio.clip = Clips[Random.Range(0, Clips.Count)];
			audio.Play();
		}
	}

	private void Start()
	{
		AddEventHandlers();
	}

	private void OnDestroy()
	{
		RemoveEventHandlers();
	}

	public void AddEventHandlers()
	{
		EventDispatcher.Instance.AddEventHandler("endGame", OnEnd);
	}

	public void RemoveEventHandlers()
	{
		EventDispatcher.Instance.RemoveEventHandler("endGame", OnEnd);
	}

	private void OnEnd(System.EventArgs args)
	{
		_enabled = false;
		audio.Stop();
	}
}
