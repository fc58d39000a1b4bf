/*
 * An eagle target that, once hit, falls straight down in world space until it reaches groundPos,
 * then plays its landing animation.
 */
using UnityEngine;

public class PooAble_Eagle : PooAble 
{
	public string hitGroundSpriteAnim;
	
	public float fallSpeed = 1.5f;
	public float groundPos = -0.472579f;
	
	private bool isHit = false;
	
	public override void OnSpawn ()
	{
		base.OnSpawn ();
		isHit = false;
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
			isHit = true;
		}
	}	
	protected override void OnDeath ()
	{
		base.OnDeath ();
	}
	
	protected override void Update ()
	{
		if (isHit)
		{
			// Falls fallSpeed units per second and is clamped at groundPos: starting at y 0.5 with
			// speed 1.5, it lands after about 0.65 s. Clearing isHit stops the movement.
			Vector3 newPos = this.transform.position;
			newPos.y -= Time.deltaTime * fallSpeed;
			if (newPos.y <= groundPos)
			{
				newPos.y = groundPos;
				GetComponent<tk2dAnimatedSprite>().Play(hitGroundSpriteAnim);
				isHit = false;
			}
			this.transform.position = newPos;
		}
		base.Update ();
	}
}
