/*
 * Keeps one panel from the list active and the rest inactive, with a stack of panel names for
 * going back. SwitchTo by name pushes the current panel's name; SwitchToBack pops a name and
 * switches without pushing again. Each time the current panel is reactivated, an analytics screen
 * view is sent if the panel has a mapped name and the "TutorialStep" preference is 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class PanelManager : MonoBehaviour
{
	/// <summary>
	/// Can be set in the inspector; when it is left null, Start uses the first active panel in the
	/// list.
	/// </summary>
	public GameObject _currentPanel;
	public List<GameObject> Panels = new List<GameObject>();
	
	private Stack<string> _panelStack = new Stack<string>();
	private Dictionary<string, string> _screensNames = new Dictionary<string, string>();
	
	public void SwitchTo(GameObject panel)
	{
		_currentPanel = panel;
		ReactivatePanels();
	}

	public void SwitchTo(string name)
	{
		// Switching to the panel that is already current is ignored, so its name is not pushed
		// onto the stack again.
		if (_currentPanel.name == name)
		{
			return;
		}

		// The name is pushed before the lookup, so an unknown name still pushes the current panel
		// and changes nothing else; a later back stays on that same panel.
		_panelStack.Push(_currentPanel.name);

		SwitchToWithoutPushingToStack(name);

	}

	public void SwitchToWithoutPushingToStack(string name)
	{
		// Find returns null when no panel matches, and the switch is then skipped.
		GameObject panel = Panels.Find(x => x.name == name);
		if (panel != null)
		{
			SwitchTo(panel);
		}
	}

	public void SwitchToBack()
	{
		// With an empty stack, back does nothing.
		if (_panelStack.Count > 0)
		{
			string previousPanelName = _panelStack.Pop();
			SwitchToWithoutPushingToStack(previousPanelName);
		}
	}

	public void ClearStack()
	{
		_panelStack.Clear();
	}

	// Use this for initialization
	private void Start()
	{
		if (_currentPanel == null)
		{
			foreach (var panel in Panels)
			{
				if (panel.activeSelf)
				{
					_currentPanel = panel;
					break;
				}
			}
		}

		ReactivatePanels();
	}

	/// <summary>
	/// The view event is sent on every call for the current panel, even when it was already active.
	/// </summary>
	private void ReactivatePanels()
	{
		foreach (var panel in Panels)
		{
			if (panel != _currentPanel)
			{
				if (panel.activeSelf)
				{
					panel.SetActive(false);
				}
			}
			else
			{
				if (!panel.activeSelf)
				{
					panel.SetActive(true);
				}
				
				//GA
				if(_screensNames.ContainsKey(panel.name) && PlayerPrefs.GetInt("TutorialStep", 0) == 0)
				{
					GoogleAnalytics.SendView(_screensNames[panel.name]);
				}
			}
		}
	}

	private void OnEnable()
	{
		// Clearing first keeps Add from throwing on duplicate keys when the object is enabled
		// again.
		_screensNames.Clear();
		_screensNames.Add("MainPanel", "Hangar");
		_screensNames.Add("MyMechPanel", "My Mechs");
		_screensNames.Add("PaintPanel", "Paint");
		_screensNames.Add("BoostsPanel", "Boost Shop");
		_screensNames.Add("UpgradePowerUpPanel", "Power-Up");
		_screensNames.Add("BattleSearch", "Matchmaking");
		_screensNames.Add("UpgradeArmorPanel", "Armor Upgrade");
		_screensNames.Add("UpgradeWeaponPanel", "Weapon Upgrade");
		_screensNames.Add("OptionsPanel", "Options");
		_screensNames.Add("PreMatchingPanel", "Prefight");
		_screensNames.Add("MainMenuPanel", "Main Menu");
		_screensNames.Add("StorePanel", "Mech Shop");
		

		ReactivatePanels();
	}

	private void OnDisable()
	{
	}
}
