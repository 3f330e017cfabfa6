/*
 * Grants a one-time reward of 20 hard currency once all four hangar tutorial flags are set,
 * counting this component's own tutorial as done. It then shows Target, saves the player and plays
 * sound 0.
 */
using UnityEngine;

public class RewardForExploring : MonoBehaviour
{
    public GameObject Target;
    public string thisTutorialName = "tutorial";

    string onename = "tutorialPaint";
    string twoname = "tutorialArmor";
    string threename = "tutorialPowerUp";
    string fourname = "tutorialWeapon";

	void OnEnable () 
	{
        var player = PlayerIONetwork.Instance.Player;
        // A flag counts if its PlayerPrefs key is 1 or if it names this component's tutorial; for
        // example, with thisTutorialName "tutorialWeapon" only the other three keys need to be
        // set.
        bool one = PlayerPrefs.GetInt(onename, 0) == 1 || thisTutorialName.Equals(onename); 
        bool two = PlayerPrefs.GetInt(twoname, 0) == 1 || thisTutorialName.Equals(twoname); 
        bool three = PlayerPrefs.GetInt(threename, 0) == 1 || thisTutorialName.Equals(threename); 
        bool four = PlayerPrefs.GetInt(fourname, 0) == 1 || thisTutorialName.Equals(fourname); 

        if (!player.ReceivedHangarExploreReward && one && two && three && four)
        {
            Target.gameObject.SetActive(true);
            player.HardCurrency += 20;
            // The flag is set before SaveToDb so it is saved together with the currency, and the
            // check above blocks a second grant.
            player.ReceivedHangarExploreReward = true;
            player.SaveToDb();

            EventDispatcher.Instance.Dispatch("playSound", new SoundEventArgs(0, null));
        }
    }	
}
