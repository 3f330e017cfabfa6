/*
 * Fills the victory popup. Init writes the rewards and both players' names, and clones each
 * player's hangar robot into its placeholder on the NGUI layer. It then marks the enemy's robot
 * destroyed, loads the enemy photo, stops background music and plays the popup sound.
 */
using System;
using Assets.Scripts.Network;
using UnityEngine;

public class EndGameWinPopup : MonoBehaviour {
    public Transform PLayerRobotPlaceholder;
    public Transform EnemyRobotPlaceholder;
    public UILabel PlayerNick;
    public UILabel EnemyNick;
    public ProfileImage EnemyPhoto;
    public UILabel EnemyLevel;
    public UILabel PlayerRobotNameProfile;
    public UILabel PlayerRobotName;
    public UILabel EnemyRobotName;
    public UILabel CreditsReward;
    public UILabel ExperienceReward;

    public EndGameWinPopup() {
    }

    public void Init(int credits, int experience, SyncPlayer opponent) {
        CreditsReward.text = credits.ToString();
        ExperienceReward.text = experience.ToString();

        var player = PlayerIONetwork.Instance.Player;

        // The player's nick label and robot-name label both show the user name, while the body
        // name goes to the profile label.
        PlayerRobotName.text = PlayerNick.text = player.UserName;
        PlayerRobotNameProfile.text = player.CurrentMechContext.Body.Name;
        var playerRobot = player.CloneHangarRobot().transform;
        // The clone is reparented and reset to zero position, identity rotation and unit scale so
        // it sits exactly on the placeholder.
        playerRobot.parent = PLayerRobotPlaceholder;
        playerRobot.localPosition = Vector3.zero;
        playerRobot.localRotation = Quaternion.identity;
        playerRobot.localScale = Vector3.one;
        ChangeLayersRecursively(playerRobot, "NGUI");

        EnemyRobotName.text = EnemyNick.text = opponent.UserName;
        var level = opponent.Level;
        // A level of 0 falls back to the local player's level, so the label shows "Level 0" only
        // when that level is also 0.
        if (level == 0) {
            level = PlayerIONetwork.Instance.Player.Level;
        }
        EnemyLevel.text = "Level " + level;
        var enemyRobot = opponent.CloneHangarRobot().transform;
        enemyRobot.parent = EnemyRobotPlaceholder;
        enemyRobot.localPosition = Vector3.zero;
        enemyRobot.localRotation = Quaternion.identity;
        enemyRobot.localScale = Vector3.one;
        ChangeLayersRecursively(enemyRobot, "NGUI");

        enemyRobot.gameObject.GetComponent<HangarRobot>().SetDestroyed();
        EnemyPhoto.Init(opponent.ConnectUserId);

        EventDispatcher.Instance.Dispatch("stopBackgroundMusic", EventArgs.Empty);

        audio.Play();
    }

    /// <summary>
    /// Sets the layer on all descendants but not on trans itself, so each cloned root keeps its
    /// original layer.
    /// </summary>
    private void ChangeLayersRecursively(Transform trans, string name) {
        foreach (Transform child in trans) {
            child.gameObject.layer = LayerMask.NameToLayer(name);
            ChangeLayersRecursively(child, name);
        }
    }
}
