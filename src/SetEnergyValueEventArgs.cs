/*
 * Energy update with a value and a seconds count; the one-argument constructor sets Seconds to 0.
 */
using System;

public class SetEnergyValueEventArgs : EventArgs
{
	public int Value { get; set; }

	public int Seconds { get; set; }

	public SetEnergyValueEventArgs(int value, int seconds)
	{
		this.Value = value;
		this.Seconds = seconds;
	}

	public SetEnergyValueEventArgs(int value) : this(value, 0)
	{
	}
}
