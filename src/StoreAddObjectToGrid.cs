/*
 * Fills the store grid with one item per mech context at startup. Each AddChild and item setup
 * runs at once inside StartCoroutine, so all items exist before any coroutine resumes at end of
 * frame and calls Grid.Reposition. Each item's centring, drag and button-message components are
 * wired to this component's panel and handler.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Adds store items to the store grid
/// </summary>
public class StoreAddObjectToGrid : MonoBehaviour
{
    public GameObject Prefab;
    public UIGrid Grid;
    public UIDraggablePanel Panel;
    public GameObject ButtonHandler;

    // Use this for initialization
    void Start()
    {
        var constructor = ItemsConstructor<MechConstructor, MechContext>.Instance;
	    foreach (var context in constructor.GetContexts())
	    {
		    StartCoroutine(AddButton(context.Value));
		    Debug.Log(context.Value.Name);
	    }
    }

    private IEnumerator AddButton(MechContext context)
    {
        var newItem = NGUITools.AddChild(Grid.gameObject, Prefab);
        var storeMechItem = newItem.GetComponent<StoreItem>();

        if (storeMechItem != null)
        {
			Debug.Log("1");
            storeMechItem.Init(context);
        }

	    Debug.Log("2");

        newItem.GetComponent<CenterOnClick>().DraggablePanel = Panel;
        newItem.GetComponent<UIDragPanelContents>().draggablePanel = Panel;
        newItem.GetComponent<UIButtonMessage>().target = ButtonHandler;

        // Repositioning waits until the end of the frame, when every item started in this Start
        // has been added to the grid.
        yield return new WaitForEndOfFrame();
        Grid.Reposition();
    }
}
