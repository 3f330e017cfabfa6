/*
 * Event payload that carries one integer soft currency amount.
 */
using System;

public class SoftCurrencyEventArgs : EventArgs
{
	public int Value;

	public SoftCurrencyEventArgs(int value)
	{
		this.Value = value;
	}
}
