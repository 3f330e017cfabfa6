/*
 * Produces randomized retry delays in milliseconds that grow from call to call. Each
 * NextBackOffMillis call picks a value within plus or minus the randomization factor of the
 * current interval. It then multiplies the interval by the multiplier, capped at the max interval.
 * Reset restores the initial interval and records the start time that GetElapsedTimeMillis
 * measures from.
 */
using System;

using UnityEngine;

public class ExponentialBackOff
{
	public const int DefaultInitialIntervalMillis = 5000;
	public const double DefaultRandomizationFactor = 0.25;
	public const double DefaultMultiplier = 1.5;
	public const int DefaultMaxIntervalMillis = 100000;
	public const int DefaultMaxElapsedTimeMillis = 1200000;
	/// <summary>
	/// Sentinel that callers compare a returned delay against to mean no further retries.
	/// </summary>
	public const long STOP = -1;
	private int _currentIntervalMillis;
	private int _initialIntervalMillis;
	private double _randomizationFactor;
	private double _multiplier;
	private int _maxIntervalMillis;
	/// <summary>
	/// Time.time in seconds, captured by Reset; it stays 0 until Reset runs.
	/// </summary>
	private float _startTime;
	private int _maxElapsedTimeMillis;

	public ExponentialBackOff()
	{
		_currentIntervalMillis = ExponentialBackOff.DefaultInitialIntervalMillis;
		_initialIntervalMillis = ExponentialBackOff.DefaultInitialIntervalMillis;
		_randomizationFactor = ExponentialBackOff.DefaultRandomizationFactor;
		_multiplier = ExponentialBackOff.DefaultMultiplier;
		_maxIntervalMillis = ExponentialBackOff.DefaultMaxIntervalMillis;
		_maxElapsedTimeMillis = ExponentialBackOff.DefaultMaxElapsedTimeMillis;
	}

	public void Reset()
	{
		_currentIntervalMillis = _initialIntervalMillis;
		_startTime = UnityEngine.Time.time;
	}

	public long NextBackOffMillis()
	{
		// The float overload of Random.Range includes both ends, so random lies in [0, 1].
		int backOff = GetRandomValueFromInterval(_randomizationFactor, UnityEngine.Random.Range(0.0f,1.0f), _currentIntervalMillis);
		IncrementCurrentInterval();
		Debug.Log(backOff);
		return backOff;
	}

	public static int GetRandomValueFromInterval(double randomizationFactor, double random, int currentIntervalMillis)
	{
		// Example with the defaults: interval 5000 gives delta 1250, min 3750 and max 6250; random
		// 0.5 yields (int)(3750 + 0.5 * 2501) = 5000.
		double delta = randomizationFactor * (double)currentIntervalMillis;
		double minInterval = (double)currentIntervalMillis - delta;
		double maxInterval = (double)currentIntervalMillis + delta;
		// Get a random value from the range [minInterval, maxInterval].
		// The formula used below has a +1 because if the minInterval is 1 and the maxInterval is 3 then
		// we want a 33% chance for selecting either 1, 2 or 3.
		int randomValue = (int)(minInterval + (random * (maxInterval - minInterval + 1)));
		return randomValue;
	}

	public int GetInitialIntervalMillis()
	{
		return _initialIntervalMillis;
	}

	public double getRandomizationFactor()
	{
		return _randomizationFactor;
	}

	public int GetCurrentIntervalMillis()
	{
		return _currentIntervalMillis;
	}

	public int GetMaxIntervalMillis()
	{
		return _maxIntervalMillis;
	}

	public int GetMaxElapsedTimeMillis()
	{
		return _maxElapsedTimeMillis;
	}

	public long GetElapsedTimeMillis()
	{
		// The elapsed seconds are truncated before the multiplication, so the result is always a
		// multiple of 1000.
		return (long)(UnityEngine.Time.time - _startTime) * 1000L;
	}

	private void IncrementCurrentInterval()
	{
		// Clamps once the next product would pass the max. With the defaults the interval runs
		// 5000, 7500, 11250, 16875, 25312, 37968, 56952, 85428, then 100000, where it stays.
		if (_currentIntervalMillis >= _maxIntervalMillis / _multiplier)
		{
			_currentIntervalMillis = _maxIntervalMillis;
		}
		else
		{
			// The int cast truncates, for example 16875 * 1.5 = 25312.5 becomes 25312.
			_currentIntervalMillis = (int)(_currentIntervalMillis * _multiplier);
		}
	}
}
