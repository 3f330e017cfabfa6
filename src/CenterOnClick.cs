/*
 * On click, springs the enclosing draggable panel so this item lands at its horizontal center.
 * When the spring settles, it dispatches "showSelectedPlayerInfo" with this object's
 * BattleSearchItem.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CenterOnClick : MonoBehaviour
{
	public UIDraggablePanel DraggablePanel;
	
	public void OnClick()
	{
		// Negating the parent's and this item's own local x moves the item to the panel origin; y
		// is kept, so only the horizontal scroll changes.
		var target = new Vector3(
			-transform.parent.localPosition.x - transform.localPosition.x,
			DraggablePanel.transform.localPosition.y,
			0.0f);
		SpringPanel.Begin(DraggablePanel.gameObject, target, 12.0f);
		DraggablePanel.GetComponent<SpringPanel>().onFinished += OnFinished;
	}
	
	void OnFinished()
	{
		// Unsubscribes itself so a later spring started by another item does not fire this item's
		// event as well.
		DraggablePanel.GetComponent<SpringPanel>().onFinished -= OnFinished;
		EventDispatcher.Instance.Dispatch("showSelectedPlayerInfo", new BattleSearchItemEventArgs(gameObject.GetComponent<BattleSearchItem>()));
	}
	
	void Start()
	{
		if (DraggablePanel == null)
		{
			DraggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		}
	}
}
