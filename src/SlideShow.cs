/*
 * Plays random camera paths as a slideshow. "startSlideshow" switches to the ShowOffPanel, enables
 * the slideshow camera and plays a path inside a dark transition, and each "cameraPathEnd" picks
 * another path through darkness. A drag or "stopSlideShowWithoutDark" stops the current path and
 * turns the camera off; a drag does this through darkness. Running is static, so it is shared by
 * every instance and readable from other classes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Creation Date:   29-09-2013 15:19:07
/// Description:     Controlar path y camara del Slideshow
/// </summary>
public class SlideShow : MonoBehaviour, IEventListener
{
    public Camera SlideShowCamera;
    public List<CameraPathBezierAnimator> Paths = new List<CameraPathBezierAnimator>();
    public static bool Running = false;
    /// <summary>
    /// Index of the path playing now; the stop handlers stop this path, and RandomPath avoids
    /// repeating it.
    /// </summary>
    private int _lastPath;

    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("startSlideshow", StartSlideshow);
        EventDispatcher.Instance.AddEventHandler("cameraPathEnd", OnCameraPathEnd);
        EventDispatcher.Instance.AddEventHandler("drag", OnDrag);
        
        EventDispatcher.Instance.AddEventHandler("stopSlideShowWithoutDark", StopSlideShowWithout);
    }

    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("startSlideshow", StartSlideshow);
        EventDispatcher.Instance.RemoveEventHandler("cameraPathEnd", OnCameraPathEnd);
        EventDispatcher.Instance.RemoveEventHandler("drag", OnDrag);
        
        EventDispatcher.Instance.RemoveEventHandler("stopSlideShowWithoutDark", StopSlideShowWithout);
    }


	private void Start ()
	{
		AddEventHandlers();
	}

	private void OnDestroy ()
	{
		RemoveEventHandlers();
	}
	
	private void StartSlideshow (EventArgs args)
	{
		if (!Running)
		{
            // Running is set before the dark transition, so a second start during the transition
            // is ignored.
            Running = true;
		    EventDispatcher.Instance.Dispatch("executeMethodThroughDarkness",
		        new DarkDelegateLightEventArgs(
		            delegate
		            {
		                EventDispatcher.Instance.Dispatch("switchPanel", new SwitchPanelEventArgs("ShowOffPanel"));
		                SlideShowCamera.gameObject.SetActive(true);
		                RandomPath();
		            }));
		}
		
	}

	private void StopSlideshow (EventArgs args)
	{
		if (Running)
		{	
            Running = false;
			Paths[_lastPath].Stop();
		    EventDispatcher.Instance.Dispatch("executeMethodThroughDarkness",
		        new DarkDelegateLightEventArgs(
		            delegate
		            {
		                SlideShowCamera.gameObject.SetActive(false);
		            }));
		}
	}
    
    private void StopSlideShowWithout(EventArgs args)
    {
        if (Running)
        {
            Running = false;
            Paths[_lastPath].Stop();
            SlideShowCamera.gameObject.SetActive(false);
        }
    }

    private void OnDrag( EventArgs args )
    {
        if (Running)
        {
            StopSlideshow( null );
        }
    }

    private void OnClick( EventArgs args )
	{
		if (Running)
		{
		    Running = false;
			Paths[_lastPath].Stop();
		    SlideShowCamera.gameObject.SetActive(false);
		}
	}
	
	private void OnCameraPathEnd (EventArgs args)
	{
		// A path that ends after a stop doesn't start a new one.
		if (!Running)
		{
			return;
		}
		
		Debug.Log("CameraPathEnd");
		EventDispatcher.Instance.Dispatch("executeMethodThroughDarkness", new DarkDelegateLightEventArgs(RandomPath));
	}
	
	private void RandomPath ()
	{
		// Integer Random.Range excludes its upper bound, so the draw is 0 to Count-2 and the last
		// path is reached only through the step below. For example, with 3 paths and last path 1,
		// a draw of 1 becomes 2; with 2 paths the draw is always 0, so playback alternates between
		// 1 and 0.
		int path = UnityEngine.Random.Range(0, Paths.Count - 1);
		Debug.Log("path count: " + Paths.Count);
		Debug.Log("path random: " + path);

        // If it is the same as the last one, take the next position
        if (path == _lastPath)
		{
			path = (path + 1) % Paths.Count;
		}
		
		Debug.Log("path: " + path);

		_lastPath = path;
        Paths[path].Play();
    }
}
