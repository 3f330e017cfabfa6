// Stands in for the camera path plug-in: a path that, once played, ends on the next frame with the game's "cameraPathEnd" event.
using System;
using UnityEngine;

public class CameraPathBezierAnimator : MonoBehaviour
{
	public bool isPlaying;

	public void Play() { isPlaying = true; }
	public void Stop() { isPlaying = false; }

	// Nothing in the game raises "cameraPathEnd", so the path does, through the game's EventDispatcher found by name.
	void Update()
	{
		if (!isPlaying) return;
		isPlaying = false;
		Type dispatcher = Type.GetType("EventDispatcher, Game");
		object instance = dispatcher.GetProperty("Instance").GetValue(null);
		dispatcher.GetMethod("Dispatch", new[] { typeof(string), typeof(EventArgs) }).Invoke(instance, new object[] { "cameraPathEnd", EventArgs.Empty });
	}
}
