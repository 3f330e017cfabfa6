/*
 * Plays a list of frame objects once, like a flip-book. OnEnable shows frame 0, and Update steps
 * one frame every Delay / Frames.Count seconds. After the last frame it deactivates the object, so
 * re-enabling it replays the sequence.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ReloadingBullets : MonoBehaviour
{
    public List<GameObject> Frames = new List<GameObject>();
    public float Delay = 1;

    private float sinseLastFrame;
    private int currentFrame;

    private void Start()
    {
    }
    
    private void Update()
    {
        sinseLastFrame += Time.deltaTime;

        // With Delay 1 and four frames, each frame lasts 0.25 seconds and the whole run takes
        // about one second.
        if (sinseLastFrame > (Delay / Frames.Count))
        {
            sinseLastFrame = 0;
            if (currentFrame < Frames.Count - 1)
            {
                NextFrame();
            }
            else
            {
                this.gameObject.SetActive(false);
            }
        }
    }

    void OnEnable()
    {
        SetFrame(0);
    }

    void SetFrame(int index)
    {
        foreach (GameObject frame in Frames)
        {
            frame.SetActive(false);
        }

		// Frames must hold at least one entry when the object is enabled.
		Frames[index].SetActive(true);
		currentFrame = index;
    }

    void NextFrame()
    {
        // Update never reaches the modulo wrap, because it deactivates the object at the last
        // frame instead.
        SetFrame((currentFrame + 1) % Frames.Count);
    }
}
