using UnityEngine;

public class FunStuffInit : MonoBehaviour 
{
	/// <summary>
	/// Left pupil
	/// </summary>
	public Transform LeftPupil;
	
	/// <summary>
	/// Right pupil
	/// </summary>
	public Transform RightPupil;
	
	/// <summary>
	/// Left bound
	/// </summary>
	public float Left;
	
	/// <summary>
	/// Right bound
	/// </summary>
	public float Right;
	
	/// <summary>
	/// On hierarchy panel show
	/// </summary>
	void OnEnable()
	{
		// Only x is replaced; y and z keep their editor values. Each enable snaps both pupils back
		// to the Left and Right bounds.
		LeftPupil.localPosition = new Vector3(Left,
		                                      LeftPupil.localPosition.y,
		                                      LeftPupil.localPosition.z);
		
		RightPupil.localPosition = new Vector3(Right,
		                                       RightPupil.localPosition.y,
		                                       RightPupil.localPosition.z);
	}
}
