/*
 * Shows player health on a front bar and a white trailing bar, driven by PlayerHealthChanged
 * events. A drop snaps the front bar down and lets the white bar fall at 0.12 per second until it
 * matches. A rise sets _increase, and both bars then ease toward the target together.
 */
using UnityEngine;

public class PlayerHealthProgressBar : MonoBehaviour
{
	public UISliderNG ProgressBarWhite;
	public UISliderNG ProgressBar;
	public float TargetPercent = 1.0f;
	private bool _increase;

	void OnDestroy()
	{
		EventDispatcher.Instance.RemoveEventHandler(EventID.PlayerHealthChanged, OnHealthChanged);
	}

	void OnHealthChanged(System.EventArgs eventArgs)
	{
		HealthChangedEventArgs args = eventArgs as HealthChangedEventArgs;
		// A rise is detected against either the last target or the current front bar, so new
		// health above a bar that is still low also counts as an increase.
		if(args.NewHealth > TargetPercent || args.NewHealth > ProgressBar.sliderValue)
		{
			_increase = true;
		}
		else 
		{
			_increase = false;
			ProgressBar.sliderValue = args.NewHealth;
		}

		TargetPercent = args.NewHealth;
	}

	void Awake()
	{
		ProgressBar.sliderValue = ProgressBarWhite.sliderValue = 1;
		EventDispatcher.Instance.AddEventHandler(EventID.PlayerHealthChanged, OnHealthChanged);
	}
	
	void Update()
	{
		if(_increase)
		{
			// Each frame covers 1% of the remaining gap, so a gap of 0.5 first moves by 0.005. The
			// bars approach the target without landing on it, and _increase stays set until the
			// next event.
			ProgressBar.sliderValue += (TargetPercent - ProgressBar.sliderValue) * 0.01f;
			ProgressBarWhite.sliderValue = ProgressBar.sliderValue;
		}
		else
		{
			HealthToProgressBarValueSmooth(TargetPercent, ProgressBarWhite);
		}
	}

	void HealthToProgressBarValueSmooth(float targetPercent, UISliderNG progressBar)
	{
		if (progressBar == null || targetPercent == progressBar.sliderValue)
		{
			return;
		}

		progressBar.sliderValue -= 0.12f * Time.deltaTime;
		if (targetPercent > progressBar.sliderValue)
		{
			// Consider as last iteration
			progressBar.sliderValue = targetPercent;
		}
	}
}
