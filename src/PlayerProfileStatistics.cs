/*
 * Waits for the achievement manager to finish loading, and can request the player's statistics
 * record from the BigDB table "PlayerStatistics", keyed by the connected user's id. Start
 * subscribes to FullyLoaded before it checks IsFullyLoaded, so a load that finishes in between
 * still reaches the handler. If loading is already done, Start calls the handler directly, and
 * OnDestroy removes the subscription.
 */
using UnityEngine;

public class PlayerProfileStatistics : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        AchievementManager.Instance.FullyLoaded += OnFullyLoad;
        if (AchievementManager.Instance.IsFullyLoaded)
        {
            OnFullyLoad();
        }
        else
        {
            AchievementManager.Instance.LoadAchievements();
        }
    }

    private void OnFullyLoad()
    {
        var temp = AchievementManager.Instance.Achievements;        
    }

    private void OnDestroy()
    {
        AchievementManager.Instance.FullyLoaded -= OnFullyLoad;
    }

    public void LoadStats()
    {

        PlayerIONetwork.Instance.Client.BigDB.Load("PlayerStatistics",
            PlayerIONetwork.Instance.Player.ConnectUserId,
            OnStatsLoaded,
            OnStatsFailed);
    }

    private void OnStatsLoaded(PlayerIOClient.DatabaseObject value)
    {
        if (value == null) return; 
    }

    private void OnStatsFailed(PlayerIOClient.PlayerIOError value)
    {
        Debug.Log("Can't load");
    }
}
