/*
 * A falling anvil that warns with an arrow and a shadow, then drops under physics and dies when it
 * lands on the floor. Each spawn chooses a random x between minXPos and maxXPos and restores the
 * start height and the child offsets. It then starts a two-second warning coroutine that ends by
 * releasing the rigidbody. While active, the shadow sprite stays at ground height and its alpha
 * follows the anvil's height.
 */
using UnityEngine;
using System.Collections;

public class Spawnable_Anvil : SpawnAble
{
	public GameObject shadowGameObject;
	public GameObject arrowGameObject;
	public float anvilYPosForShadowClear;
	public float anvilYPosForShadowFull;
	public float shadowYPos = -0.545927f;
	private float originalYPos;
	private Vector3 shadowPos;
	private Vector3 arrowPos;
	private tk2dSprite m_shadowSprite;
	private tk2dAnimatedSprite m_arrowAnimatedSprite;
	public float minXPos;
	public float maxXPos;

	public AudioSource warningSound;
	public AudioSource fallingSound;
	public AudioSource groundSound;

	public override void Initialize (Spawner a_spawner)
	{
		base.Initialize (a_spawner);
		m_shadowSprite = shadowGameObject.GetComponent<tk2dSprite>();
		m_arrowAnimatedSprite = arrowGameObject.GetComponent<tk2dAnimatedSprite>();
		// Stored once so each spawn can reset to them. shadowYPos takes the shadow's world height,
		// overriding its inspector value.
		originalYPos = transform.position.y;
		shadowPos = shadowGameObject.transform.localPosition;
		shadowYPos = shadowGameObject.transform.position.y;
		arrowPos = arrowGameObject.transform.localPosition;
	}

	public override void OnSpawn ()
	{
		base.OnSpawn();
		shadowGameObject.transform.localPosition = shadowPos;
		arrowGameObject.transform.localPosition = arrowPos;
		Vector3 newPos = transform.position;
		newPos.x = minXPos + (Random.value * (maxXPos - minXPos));
		newPos.y = originalYPos;
		transform.position = newPos;
		// Held kinematic until the warning ends, so the anvil does not fall early.
		rigidbody.isKinematic = true;
		arrowGameObject.SetActiveRecursively(true);
		shadowGameObject.SetActiveRecursively(true);
		m_arrowAnimatedSprite.color = new Color(1f, 1f, 1, 0.549f);
		arrowGameObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		// The shadow starts almost clear at alpha 0.1; Update replaces this with the height-based
		// value on the next frame it runs while active.
		m_shadowSprite.color = new Color(1f, 1f, 1, 0.1f);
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
		// After the bright arrow has shown for 0.5 s it is hidden, and the body is released on a
		// physics step with a very small downward force.
		yield return new WaitForFixedUpdate();
		rigidbody.isKinematic = false;
		rigidbody.AddForce(new Vector3(0.0f, -0.001f, 0.0f));
		fallingSound.Play();
	}
	
	private void OnCollisionEnter(Collision a_collision)
	{
		// Landing is recognized only on a Floor tag; the shadow is hidden and the body frozen
		// before OnDeath.
		if (a_collision.collider.tag == "Floor")
		{
			fallingSound.Stop();
			groundSound.Play();
			shadowGameObject.SetActiveRecursively(false);
			rigidbody.isKinematic = true;
			OnDeath();
		}
	}
	
	protected override void Update()
	{
		if (m_state == State.ACTIVE)
		{
			// Restores the shadow's world height each frame, because it otherwise moves down with
			// the anvil.
			Vector3 shadowObjectPos = shadowGameObject.transform.position;
			shadowObjectPos.y = shadowYPos;
			shadowGameObject.transform.position = shadowObjectPos;

			// Unlike the airplane piece, the Lerp result is used unscaled as alpha. With endpoints
			// 1 and 0.2, a height of 0.25 gives 0.8, and heights at or above 1 give 0.2.
			m_shadowSprite.color = new Color(1,1,1, Mathf.Lerp(anvilYPosForShadowClear, anvilYPosForShadowFull, transform.position.y));			
		}
		base.Update();
	}
}
