using UnityEngine;

/// <summary>
/// Award display that shows a power-up icon looked up by its name and a count written as "x N".
/// </summary>
public class StringAwardValue : AwardValue
{
	public UIMultiSprite Icon;
	public UILabel Text;

	public void SetString(string value)
	{
		Icon.spriteName = ItemsConstructor<PowerUpConstructor, PowerUpContext>.Instance.GetContext(value).Icon;
        Icon.MakePixelPerfect();
	}

    public override void SetValue(int value)
    {
        Text.text = "x "+value;
    }
}
