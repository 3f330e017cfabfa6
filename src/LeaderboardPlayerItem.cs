/*
 * Styles one leaderboard row: it shows the 1-based position, name, rank and level, and picks one
 * of three looks from the two flags.
 */
using UnityEngine;

public class LeaderboardPlayerItem : MonoBehaviour
{
	public const int kMaxNameLength = 10;

	public UILabel NumberLabel;

	public UILabel NameLabel;

	public UILabel RankLabel;

	public UILabel Lvl;

	public GameObject sprite;

	public GameObject PlayerBackground;

	public void Init(int index, PlayerScore score, bool isHighlight, bool isPlayerLight)
	{
		string text = score.UserName;
		this.NumberLabel.text = (index + 1).ToString();
		this.NameLabel.text = text;
		this.RankLabel.text = score.Rank.ToString();
		this.Lvl.text = score.Level.ToString();
		// The local player's row takes precedence over striping: its background shows, the stripe
		// sprite hides and every label turns white.
		this.PlayerBackground.SetActive(isPlayerLight);
		this.sprite.SetActive(isPlayerLight ? false : isHighlight);
		if (isPlayerLight)
		{
			Color white = Color.white;
			this.NumberLabel.color = white;
			this.NameLabel.color = white;
			this.RankLabel.color = white;
			this.Lvl.color = white;
		}
		else if (isHighlight)
		{
			// Striped rows show the stripe sprite and use the lighter highlight color; other rows
			// hide it and use the plain row color.
			this.sprite.SetActive(isHighlight);
			Color highlightColor = new Color(0.7372549f, 0.99607843f, 0.99215686f);
			this.NumberLabel.color = highlightColor;
			this.NameLabel.color = highlightColor;
			this.RankLabel.color = highlightColor;
			this.Lvl.color = highlightColor;
		}
		else
		{
			this.sprite.SetActive(isHighlight);
			Color rowColor = new Color(0.59607846f, 0.99215686f, 0.9882353f);
			this.NumberLabel.color = rowColor;
			this.NameLabel.color = rowColor;
			this.RankLabel.color = rowColor;
			this.Lvl.color = rowColor;
		}
	}
}
