/*
 * Component holding a public list of button GameObjects, initialised empty so it can be filled in
 * the inspector.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Network;

public class WeaponMainPanelView : MonoBehaviour
{
    public List<GameObject> Buttons = new List<GameObject>();

    // Use this for initialization
    void Start()
    {
        var player = PlayerIONetwork.Instance.Player;
        var mechContext = player.Mechs[player.CurrentMechIndex];
    }

    private void OnDestroy()
    {
    }
}
