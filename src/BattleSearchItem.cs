using UnityEngine;

/// <summary>
/// An item of the battle search list.
/// </summary>
public class BattleSearchItem : MonoBehaviour
{
}
