using UnityEngine;

/// <summary>
/// The currency panel's list of packs: one PackItem row per pack of PackConstructor, built when
/// the panel is first shown.
/// </summary>
public class PackListView : MonoBehaviour
{
	public UIGrid Grid;
	public GameObject Prefab;

	void Start()
	{
		foreach (var packContext in PackConstructor.Instance.GetPackContexts())
		{
			var newItem = NGUITools.AddChild(Grid.gameObject, Prefab);
			newItem.name = packContext.Key;
			newItem.GetComponent<PackItem>().Init(packContext.Value);
		}

		Grid.Reposition();
	}
}
