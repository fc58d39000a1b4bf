/*
 * A helicopter target that plays its start animation on spawn and its death animation both when it
 * dies and when OnHelicopterHit is called.
 */
using UnityEngine;

public class PooAble_Helicopter : PooAble 
{
	public GameObject helicopter;
	
	public string heliStartSpriteAnim;
	public string heliDeathSpriteAnim;

	public override void OnSpawn ()
	{
		base.OnSpawn ();
		helicopter.GetComponent<tk2dAnimatedSprite>().Play(heliStartSpriteAnim);
	}
	
	protected override void OnDeath ()
	{
		base.OnDeath ();
		helicopter.GetComponent<tk2dAnimatedSprite>().Play(heliDeathSpriteAnim);
	}
	
	public void OnHelicopterHit()
	{
		// Plays only the animation; it changes no state and adds no score.
		helicopter.GetComponent<tk2dAnimatedSprite>().Play(heliDeathSpriteAnim);
	}
}
