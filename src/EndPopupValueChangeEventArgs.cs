/*
 * Event payload that carries one integer value for an end popup.
 */
using System;

public class EndPopupValueChangeEventArgs : EventArgs
{
	public int Value;

	public EndPopupValueChangeEventArgs(int value)
	{
		this.Value = value;
	}
}
