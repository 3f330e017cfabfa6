/*
 * Battle result payload with the win flag, rewards, enemy name and level, rank, battle time and
 * the winner's health.
 */
using System;

internal class EndGameEventArgs : EventArgs
{
	public TimeSpan BattleTime;

	public float HealthWinner;

	public bool IsWin;

	public uint ExperienceForBattle { get; set; }

	public uint MoneyForBattle { get; set; }

	public string EnemyUsername { get; set; }

	public uint EnemyLevel { get; set; }

	public int Rank { get; set; }
}
