/*
 * Fills two labels, formatting each integer into its own template string.
 */
using UnityEngine;

public class AwardTwoValue : AwardValue
{
	public UILabel ValueTwo;
	public string TemplateTwo;

	public void SetValue(int value1, int value2)
	{
		Value.text = string.Format(Template, value1);
		ValueTwo.text = string.Format(TemplateTwo, value2);
	}
}
