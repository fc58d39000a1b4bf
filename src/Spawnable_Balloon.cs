/*
 * A balloon target whose string can be cut. A hit swaps the alive string for the death string,
 * plays both death animations, awards points and lets the balloon drift upward. The balloon's
 * local position is captured once in Initialize and restored on every spawn, since floating moves
 * it away.
 */
using UnityEngine;

public class Spawnable_Balloon : SpawnAble 
{
	public GameObject balloon;
	
	public GameObject balloonStringAlive;
	public GameObject balloonStringDeath;
	
	public string balloonAnim_Start;
	public string balloonAnim_Death;
	
	public string balloonStringAnim_Death;
	
	public int points = 50;
	
	public float balloonFloatSpeed = 0.5f;
	
	private bool m_balloonFloating = false;
	private Vector3 m_balloonOrigLocalPos;
	public override void Initialize (Spawner a_spawner)
	{
		base.Initialize (a_spawner);
		m_balloonOrigLocalPos = balloon.transform.localPosition;
	}
	
	public override void OnSpawn ()
	{
		base.OnSpawn ();
		m_balloonFloating = false;
		balloon.transform.localPosition = m_balloonOrigLocalPos;
		balloon.active = true;
		balloon.GetComponent<tk2dAnimatedSprite>().Play(balloonAnim_Start);

		balloonStringAlive.active = true;
		balloonStringDeath.active = false;
	}
	
	public void OnBalloonDangerHit()
	{
		// A danger hit takes the same path as a string hit, including the score.
		OnBalloonStringHit();
	}
	
	public void OnBalloonStringHit()
	{
		balloonStringAlive.active = false;
		balloonStringDeath.active = true;
		balloonStringDeath.GetComponent<tk2dAnimatedSprite>().Play(balloonStringAnim_Death);
		balloon.GetComponent<tk2dAnimatedSprite>().Play(balloonAnim_Death);
		
		#region test
		Score.current.AddScore(points, counterType);
		PointsDisplay.current.Display(points, this.transform.position);
		#endregion
		m_balloonFloating = true;
		
		OnDeath();
	}
	
	protected override void Update ()
	{
		if (m_balloonFloating)
		{
			// Rises balloonFloatSpeed units per second in local space, so at 0.5 two seconds lift
			// it one unit. Floating stops only at the next OnSpawn.
			Vector3 newPos = balloon.transform.localPosition;
			newPos.y += balloonFloatSpeed * Time.deltaTime;
			balloon.transform.localPosition = newPos;
		}
		base.Update ();
	}
}
