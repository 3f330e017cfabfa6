public class BackButtonEnableDisable : EnableDisable {
	
	void Update ()
	{
		// Reapplies the enable state every frame, so anything else that toggles the target is
		// overridden within one frame.
		OnEnable ();
	}
}
