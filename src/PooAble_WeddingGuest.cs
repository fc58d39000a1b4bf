/*
 * A wedding guest that scores once and, on death, reports to the Spawnable_Wedding on its parent,
 * so it must sit under an object with that component.
 */
using UnityEngine;

public class PooAble_WeddingGuest : PooAble 
{
	public override void OnSpawn ()
	{
		base.OnSpawn ();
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
		}
	}
	
	protected override void OnDeath ()
	{
		base.OnDeath ();
		transform.parent.GetComponent<Spawnable_Wedding>().OnAGuestDead();
	}
	
	/// <summary>
	/// Left empty so the inherited per-frame update does not run for a guest; OnSelfDestruct below
	/// is emptied in the same way.
	/// </summary>
	protected override void Update ()
	{
	}
	
	protected override void OnSelfDestruct ()
	{
	}
}
