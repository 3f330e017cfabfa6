// Stands in for NGUI: panels, draggable panels, the spring that moves them, grids and centring.
using UnityEngine;

public class UIDrawCall
{
	public enum Clipping { None }
}

public class UIPanelNG : MonoBehaviour
{
	public float alpha = 1f;
	public Vector4 clipRange;
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
}

public class UIDraggablePanel : MonoBehaviour
{
	public UIPanelNG panel { get { return GetComponent<UIPanelNG>(); } }
}

public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;
}

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	private Vector3 _target;
	public OnFinished onFinished;

	// Reaches the target on the next frame, shifts the panel's clip by the opposite amount, then calls onFinished.
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp._target = pos;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		Vector3 delta = _target - transform.localPosition;
		transform.localPosition = _target;
		UIPanelNG panel = GetComponent<UIPanelNG>();
		if (panel != null) panel.clipRange = new Vector4(panel.clipRange.x - delta.x, panel.clipRange.y - delta.y, panel.clipRange.z, panel.clipRange.w);
		enabled = false;
		if (onFinished != null) onFinished();
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public SpringPanel.OnFinished onFinished;
	public GameObject centeredObject;
}

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow;

	void Start() { Reposition(); }

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	// Active children in order, one cell apart along x.
	public void Reposition()
	{
		int i = 0;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf) continue;
			child.localPosition = new Vector3(cellWidth * i++, 0f, child.localPosition.z);
		}
	}
}
