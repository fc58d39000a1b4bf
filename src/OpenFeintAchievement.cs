/*
 * Holds one achievement's id, title, description, gamer score and completion percentage as a
 * serializable record with public fields.
 */
using System;

[Serializable]
public class OpenFeintAchievement
{
	public string Id;
	public string Title;
	public string Description;
	public int GamerScore;
	public float PercentComplete;

	public OpenFeintAchievement (string id, string title, string desc, int score, float pct) {
		Id = id;
		Title = title;
		Description = desc;
		GamerScore = score;
		PercentComplete = pct;
	}
}
