/*
 * Each time the button is enabled, it shows the icon of the power-up chosen for its Slot, or an
 * empty-slot icon, and resizes the sprite to its pixel size.
 */
using UnityEngine;

public class PowerUpButton : MonoBehaviour
{
	public UISprite Preview;
	public int Slot;

	public void OnEnable()
	{
		OnPowerUpInfo();
	}

	void OnPowerUpInfo()
	{
		PowerUpContext p = PlayerIONetwork.Instance.Player.ChosenPowerUps[Slot];
		if (p != null)
		{
			Preview.spriteName = p.Icon;
		}
		else
		{
			Preview.spriteName = "icon-pwr-empty";
		}

		Preview.MakePixelPerfect();
	}
}
