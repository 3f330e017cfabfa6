using UnityEngine;

/// <summary>
/// Marks the profile's Facebook link group.
/// </summary>
public class FacebookLinking : MonoBehaviour
{
}
