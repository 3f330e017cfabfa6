/*
 * Shows either the no-bullets or the overheat icon, hiding the other; other types leave both
 * unchanged.
 */
using UnityEngine;

public class IconDisplay : MonoBehaviour
{
	public GameObject NoBulletsIcon;
	public GameObject OverHeatIcon;

	public void SetIconType(BLockIconType IconType)
	{
		switch( IconType )
		{
		case BLockIconType.NoBullets:
			OverHeatIcon.SetActive( false );
			NoBulletsIcon.SetActive( true );
			break;
		case BLockIconType.OverHeat:
			NoBulletsIcon.SetActive( false );
			OverHeatIcon.SetActive( true );
			break;
		}
	}
}
