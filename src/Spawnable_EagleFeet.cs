/*
 * Eagle feet that give the same two-second arrow warning as the falling hazards, then play this
 * object's animation, its life sprite animation and its life sound instead of dropping.
 */
using UnityEngine;
using System.Collections;

public class Spawnable_EagleFeet : SpawnAble
{
	public GameObject arrowGameObject;
	private Vector3 arrowPos;

	public AudioSource warningSound;

	private tk2dAnimatedSprite m_arrowAnimatedSprite;

	public override void Initialize (Spawner a_spawner)
	{
		base.Initialize (a_spawner);
		arrowPos = arrowGameObject.transform.localPosition;
		m_arrowAnimatedSprite = arrowGameObject.GetComponent<tk2dAnimatedSprite>();
	}

	public override void OnSpawn ()
	{
		// Resets the inherited fields itself and does not call base.OnSpawn, so changes to the
		// base spawn reset do not reach this class.
		collider.isTrigger = false;
		m_isDeathScroll = false;
		m_timeSinceSpawned = 0f;
		m_state = State.ACTIVE;
		transform.position = m_startingPos;
		gameObject.active = true;

		m_arrowAnimatedSprite.color = new Color(1f, 1f, 1, 0.549f);
		arrowGameObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		// Scale, rotation and position are all reset, with the position taken from the offset
		// stored in Initialize.
		arrowGameObject.transform.eulerAngles = new Vector3(0f, 0f, 0f);
		arrowGameObject.transform.localPosition = arrowPos;
		arrowGameObject.active = true;
		StartCoroutine(ArrowDelayCoroutine());
		warningSound.Play();
	}

	private IEnumerator ArrowDelayCoroutine()
	{
		yield return new WaitForSeconds(1.5f);
		m_arrowAnimatedSprite.color = new Color(1f, 1f, 1, 1f);
		arrowGameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		yield return new WaitForSeconds(0.5f);
		warningSound.Stop();
		arrowGameObject.SetActiveRecursively(false);
		// Called with no clip name, so the Animation component plays its default clip.
		animation.Play();
		GetComponent<tk2dAnimatedSprite>().Play(lifeSpriteAnimationName);
		lifeSound.Play();
	}
}
