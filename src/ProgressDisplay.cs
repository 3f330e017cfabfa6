/*
 * Shows one frame object at a time from a list. Init hides every frame and shows the first, and
 * SetFrame switches the shown frame by index, tracked in _index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ProgressDisplay : MonoBehaviour 
{
    
    private int _index;

    public List<GameObject> Frames = new List<GameObject>();
    private GameWeapon _weapon;

    private void Start()
    {
        Init();
    }

    private void Update()
    {
        if (_weapon != null)
        {
            
        }
    }

    public void Init()
    {
        foreach (GameObject frame in Frames)
        {
            frame.SetActive(false);
        }
        if (Frames.Count > 0)
        {
            Frames[0].SetActive(true);
        }   
    }

    public void SetWeapon(GameWeapon weapon)
    {
        _weapon = weapon;
    }

    public void SetFrame(int index)
    {
        // Without this check, activating and then deactivating the same frame would leave it
        // hidden.
        if (_index == index)
        {
            return; 
        }
        try
        {
            // The new frame is shown before the old one is hidden, and _index moves only after
            // both calls succeed.
            Frames[index].SetActive(true);
            Frames[_index].SetActive(false);
            _index = index;
        } catch(NullReferenceException ex) {
            Debug.LogError("NULL POINTER in SetFrame(int index) : " + ex.Message);
        }
    }
}
