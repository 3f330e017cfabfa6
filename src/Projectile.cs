/*
 * Abstract base for projectile components; holds the firing Weapon, hidden from the inspector.
 */
using UnityEngine;

public abstract class Projectile : MonoBehaviour
{
    [HideInInspector]
    public Weapon Weapon;
}
