using System;

/// <summary>
/// Player rank.
/// </summary>
public class PlayerRank : UnityEngine.MonoBehaviour, IEventListener
{
    /// <summary>
    /// Refers to the player rank.
    /// </summary>
    public UILabel RankPlayer;
    
    /// <summary>
    /// Execute the first time.
    /// </summary>
    private void Start()
    {
        // Shows the stored rank at start, before any topBarRank event arrives.
        this.RankPlayer.text = StringLocalization.Instance.Get("Han-TopBar-bounty") + PlayerIONetwork.Instance.Player.Rank;
        this.AddEventHandlers();
    }

    /// <summary>
    /// Add event handlers.
    /// </summary>
    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("topBarRank", this.SetRank);
    }

    /// <summary>
    /// Remove event handlers.
    /// </summary>
    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("topBarRank", this.SetRank);
    }

    /// <summary>
    /// Execute when the component is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        this.RemoveEventHandlers();
    }
    
    /// <summary>
    /// Set the rank value.
    /// </summary>
    /// <param name="args">The event args.</param>
    private void SetRank(System.EventArgs args)
    {
        // Rank arrives in HardCurrencyEventArgs, and its Value is the rank.
        HardCurrencyEventArgs data = args as HardCurrencyEventArgs;
        int rank = data.Value;

        this.RankPlayer.text = StringLocalization.Instance.Get("Han-TopBar-bounty") + rank;
    }
}
