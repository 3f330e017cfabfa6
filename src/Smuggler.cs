/*
 * Declares an empty MonoBehaviour that adds no behaviour of its own.
 */
using Assets.Scripts.Network;

using UnityEngine;

public class Smuggler : MonoBehaviour
{
}
