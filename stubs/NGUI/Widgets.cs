// Stands in for NGUI: the widgets (labels, sprites, textures), which hold their values and draw nothing.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public Vector3 relativeSize = Vector3.one;
	public Vector3 pivotOffset;

	public float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }
	public Transform cachedTransform { get { return transform; } }
	public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
	/// <summary>
	/// Empty in this stub; in NGUI it resizes the widget to match its sprite or texture pixels.
	/// </summary>
	public void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	public string text = "";
	public int lineWidth;
	public int maxLineCount;
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
}

public class UIMultiSprite : UIWidget
{
	public string spriteName;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIAtlas : MonoBehaviour
{
}
