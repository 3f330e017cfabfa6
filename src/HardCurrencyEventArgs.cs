/*
 * Event payload that carries one integer hard currency amount.
 */
using System;

public class HardCurrencyEventArgs : EventArgs
{
	public int Value;

	public HardCurrencyEventArgs(int value)
	{
		this.Value = value;
	}
}
