/*
 * A three-stage target shared by statues and jungle gyms. The first hit scores and calls OnDeath,
 * and each later hit while INACTIVE plays the next damage animation, adds that stage's points and
 * replays the death sound. counterType decides which achievement the third hit grants.
 */
using UnityEngine;

public class PooAble_Statue : PooAble 
{
	public string spriteAnim_DeathStage2;
	public string spriteAnim_DeathStage3;
	
	public int pointsForDeathStage2;
	public int pointsForDeathStage3;
	
	/// <summary>
	/// 0 before the first hit, 1 and 2 while damaged, and -1 once finished, so further hits are
	/// ignored.
	/// </summary>
	private int m_deathStage;
	
	public override void OnSpawn ()
	{
		base.OnSpawn ();
		m_deathStage = 0;
	}
	
	public override void OnPooTouch ()
	{
		if (m_state == State.ACTIVE)
		{
			if (points > 0)
			{
				PointsDisplay.current.Display(points, this.transform.position);
				Score.current.AddScore(points, counterType);
			}
			OnDeath();
			m_deathStage = 1;
		}
		else if (m_state == State.INACTIVE)
		{
			if (m_deathStage == 1)
			{
				if (pointsForDeathStage2 > 0)
				{
					PointsDisplay.current.Display(pointsForDeathStage2, this.transform.position);
					Score.current.AddScore(pointsForDeathStage2, counterType);
				}
				GetComponent<tk2dAnimatedSprite>().Play(spriteAnim_DeathStage2);
				m_deathStage = 2;
				if (deathSound != null)
				{
					deathSound.Play();
				}
			}
			else if (m_deathStage == 2)
			{
				if (pointsForDeathStage3 > 0)
				{
					PointsDisplay.current.Display(pointsForDeathStage3, this.transform.position);
					Score.current.AddScore(pointsForDeathStage3, counterType);
					// Granted only when the last stage awards points; a counterType other than
					// JungleGyms or Statues grants nothing.
					if (counterType == CounterType.JungleGyms)
					{
						CU_Achievements.current.GrantAchievement(CU_Achievements.Achievements.FULL_PLAYGROUND);
					}
					if (counterType == CounterType.Statues)
					{
						CU_Achievements.current.GrantAchievement(CU_Achievements.Achievements.FULL_STATUE);
					}
				}
				GetComponent<tk2dAnimatedSprite>().Play(spriteAnim_DeathStage3);
				m_deathStage = -1;
				if (deathSound != null)
				{
					deathSound.Play();
				}
			}
		}
	}
}
