// Stands in for NGUI: input, checkbox, slider, button message, root and anchor, which hold their values.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public delegate char Validator(string currentText, char nextChar);

	public string text = "";
	/// <summary>
	/// Stored but never called in this stub; NGUI's UIInput runs it on each typed character.
	/// </summary>
	public Validator validator;
}

public class UICheckbox : MonoBehaviour
{
	public bool isChecked;
}

public class UISliderNG : MonoBehaviour
{
	public Transform foreground;
	private float _value = 1f;

	public float sliderValue { get { return _value; } set { _value = Mathf.Clamp01(value); } }
}

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (!string.IsNullOrEmpty(functionName)) (target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIRoot : MonoBehaviour
{
	public int minimumHeight = 320;
	public int maximumHeight = 1536;

	public int activeHeight { get { return Mathf.Clamp(Screen.height, minimumHeight, maximumHeight); } }
}

public class UIAnchor : MonoBehaviour
{
	public UIWidget widgetContainer;
}
