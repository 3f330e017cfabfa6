// Stands in for the on-screen log plug-in: a component that holds whether the log is shown, drawing nothing.
using UnityEngine;

public class LogGUI : MonoBehaviour
{
	public bool ShowLog;
}
