/*
 * A cake target that takes three hits. The first scores normally, calls OnDeath and hides the
 * candles. Each later hit while INACTIVE plays the next damage animation, adds that stage's points and
 * replays the death sound.
 */
using UnityEngine;

public class PooAble_Cake : PooAble 
{
	public string spriteAnim_DeathStage2;
	public string spriteAnim_DeathStage3;
	
	public int pointsForDeathStage2;
	public int pointsForDeathStage3;
	
	public Renderer candlesRenderer;
	
	/// <summary>
	/// 0 before the first hit, then 1 and 2 for the damaged stages, and -1 after the third hit, so
	/// further hits match no branch and are ignored.
	/// </summary>
	private int m_deathStage;
	
	public override void OnSpawn ()
	{
		base.OnSpawn ();
		m_deathStage = 0;
		candlesRenderer.enabled = true;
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
			candlesRenderer.enabled = false;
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
					// Granted only when the last stage awards points, so a cake with
					// pointsForDeathStage3 at zero never grants it.
					CU_Achievements.current.GrantAchievement(CU_Achievements.Achievements.FULL_CAKE);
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
