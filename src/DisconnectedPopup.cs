/*
 * Runs an automatic retry countdown on a popup. On start it takes the next delay from the back-off
 * shared through PlayerIONetwork. Each frame it then shows the remaining seconds on RetryLabel,
 * and when the delay has run out it disconnects and reloads FirstScene. Escape or the exit button
 * quits the application.
 */
using UnityEngine;
using PlayerIOClient;

public class DisconnectedPopup : MonoBehaviour
{
	public UILabel RetryLabel;
	
	private long _startTime;
	private long _nextBackOffMillis;
	private ExponentialBackOff _backOff;
	
	private void Start()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		//init backoff
		_backOff = PlayerIONetwork.Instance.BackOff;
		_nextBackOffMillis = _backOff.NextBackOffMillis();
		// The cast truncates Time.time to whole seconds before it is scaled, so the start is
		// stored with one-second resolution.
		_startTime = (long)Time.time * 1000L;
	}

	public void OnExitClicked()
	{
		Application.Quit();
	}

	public void OnRetryClicked()
	{
		PlayerIONetwork.Instance.Disconnect();
		Application.LoadLevel("FirstScene");
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
		
        BackOffUpdate();
	}
	
    private void BackOffUpdate(){
		// A STOP delay means no automatic retry, and the label is left as it is.
		if (_nextBackOffMillis == ExponentialBackOff.STOP){	
			return;
		}
		
		StringLocalization localization = StringLocalization.Instance;
		
        // Remaining milliseconds: the drawn delay minus the time elapsed since Start, for example
        // 5000 - (3000 - 0) = 2000.
        long diff = _nextBackOffMillis-((long)Time.time * 1000L-_startTime);
        // Integer division truncates, so the label shows 0 throughout the final second.
        RetryLabel.text = localization.Get("Discon-retry")+" ("+(diff/1000).ToString()+")";
		
        if (diff <= 0){
            OnRetryClicked();
        }
    }
}
