/*
 * Carries the currency panel tab that should be switched to.
 */
using System;

public class SwitchCurrencyPanelTabEventArgs : EventArgs
{
    public CurrencyPanelTab Tab;

    public SwitchCurrencyPanelTabEventArgs(CurrencyPanelTab tab)
    {
        Tab = tab;
    }
}
