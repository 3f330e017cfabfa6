/*
 * Carries a power-up map keyed by string, the same type that DailyBonusPopup.Init takes.
 */
using System;
using System.Collections.Generic;

public class DailyRewardPopupEventArgs : EventArgs
{
	public Dictionary<string, PowerUpContext> Pwps;
    
    public DailyRewardPopupEventArgs(Dictionary<string, PowerUpContext> pwps) : base()
    {
		Pwps = pwps;
    }
}
