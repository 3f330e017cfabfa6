/*
 * Event payload that pairs an integer level with a float experience value.
 */
using System;

public class SetLevelAndExperienceValueEventArgs : EventArgs
{
	public int Level { get; set; }

	public float ExperienceValue { get; set; }

	public SetLevelAndExperienceValueEventArgs(int level, float experience)
	{
		this.Level = level;
		this.ExperienceValue = experience;
	}
}
