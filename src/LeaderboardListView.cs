/*
 * Keeps inspector references to a grid, scroll panels and a scale object, and runs ScaleScrollList
 * once at Start.
 */
using UnityEngine;

public class LeaderboardListView : MonoBehaviour
{
	public UIGrid Grid;

	public UIPanelNG ScrollList;

	public UIPanelNG ScrollBar;

	public GameObject ScaleObject;

	private void Start()
	{
		this.ScaleScrollList();
	}

	private void ScaleScrollList()
	{
	}
}
