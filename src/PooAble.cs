/*
 * Base for targets hit by a drop: a touch while ACTIVE shows and adds the points, if positive,
 * then calls OnDeath; touches in other states do nothing.
 */
using UnityEngine;

public class PooAble : SpawnAble 
{
	public int points = 0;
	
	public virtual void OnPooTouch()
	{
		if (m_state == State.ACTIVE)
		{
			
			if (points > 0)
			{
				PointsDisplay.current.Display(points, this.transform.position);
				Score.current.AddScore(points, counterType);
			}
			OnDeath();
			
		}
	}
	
	protected override void OnDeath ()
	{
		base.OnDeath ();
	}
}
