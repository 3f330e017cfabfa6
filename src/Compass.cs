/*
 * Scrolls two grids sideways to follow the main camera's yaw, so they act as a compass strip.
 */
using UnityEngine;

public class Compass : MonoBehaviour
{
	public Transform TopGrid;
	public Transform BottomGrid;

	private float _cellSize = 500f;
	private float _offset = 35f;

	private void Start( )
	{
		// The default cell size only applies until Start reads the grid's own cell width.
		_cellSize = TopGrid.GetComponent<UIGrid>().cellWidth;
	}

	public void Update( )
	{
		float _y = Camera.mainCamera.transform.rotation.eulerAngles.y;
		float _position = CalculateGridPosition( _y )*TopGrid.localScale.x;

		TopGrid.localPosition = new Vector3( _position, TopGrid.localPosition.y, TopGrid.localPosition.z );
		BottomGrid.localPosition = new Vector3( _position, BottomGrid.localPosition.y, BottomGrid.localPosition.z );
	}

    private float CalculateGridPosition(float angle)
    {
		// Example: cell size 500, offset 35 and yaw 90 give 500 + 35 + 125 = 660, returned as
		// -660.
		float _angle = _cellSize + _offset + angle * 1.3888888f;
		return -_angle;
	}
}
