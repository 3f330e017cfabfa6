/*
 * Fills one friend leaderboard row from a PlayerScore, handing the user id to the avatar's Init.
 */
using UnityEngine;

public class FriendRankItem : MonoBehaviour
{
	public const int kMaxNameLength = 10;

	public UILabel NameLabel;

	public UILabel RankLabel;

	public UILabel Lvl;

	public ProfileImage Avatar;

	public void Init(PlayerScore score)
	{
		string text = score.UserName;
		// Names over 10 characters are cut and marked, so a 12-letter name shows its first 10
		// letters followed by "...".
		if (text.Length > FriendRankItem.kMaxNameLength)
		{
			text = text.Substring(0, FriendRankItem.kMaxNameLength);
			text += "...";
		}
		this.NameLabel.text = text;
		this.RankLabel.text = score.Rank.ToString();
		this.Lvl.text = score.Level.ToString();
		this.Avatar.Init(score.UserId);
	}
}
