/*
 * A mime target that, once its death animation finishes, sets additionalScrollAmount to 2 for
 * about 0.125 seconds and then back to 0.
 */
using UnityEngine;

public class PooAble_Mime : PooAble {
	
	private bool m_isSliding;
	private float m_timeToSlideMime = 0.125f;
	private float m_currentTimeToSlideMime;
	
	protected override void OnDeathAnimFinished (tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum)
	{
		// Replaces the inherited handler and does not call it.
		m_isSliding = true;
		additionalScrollAmount = 2f;
		m_currentTimeToSlideMime = 0f;
	}
	
	protected override void Update ()
	{
		if (m_isSliding)
		{
			// The check comes before the time is added, so the slide ends on the first frame after
			// the total reaches 0.125 s.
			if (m_currentTimeToSlideMime >= m_timeToSlideMime)
			{
				m_isSliding = false;
				additionalScrollAmount = 0f;
			}
			m_currentTimeToSlideMime += Time.deltaTime;
		}
		base.Update();
	}
}
