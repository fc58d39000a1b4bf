/*
 * A falling airplane piece that first warns the player, then drops under physics and dies on
 * reaching the floor. Each spawn picks a random x, restores the start height and the shadow and
 * arrow offsets, and shows a faint arrow and shadow. A coroutine brightens the arrow after 1.5 s,
 * hides it 0.5 s later and releases the rigidbody. While active, Update pins the shadow to the
 * ground height and fades its RageSpline fill with the piece's height.
 */
using UnityEngine;
using System.Collections;

public class Spawnable_AirPlanePiece : SpawnAble
{
	public GameObject shadowGameObject;
	public GameObject arrowGameObject;
	
	public float airPieceYPosForShadowClear;
	public float airPieceYPosForShadowFull;
	
	public float shadowYPos = -0.545927f;
	private float originalYPos;
	private Vector3 shadowPos;
	private Vector3 arrowPos;

	private RageSpline m_rageSpline;
	private tk2dAnimatedSprite m_arrowAnimatedSprite;
	
	public float minXPos;
	public float maxXPos;

	public AudioSource warningSound;
	public AudioSource fallingSound;
	public AudioSource groundSound;

	public override void Initialize (Spawner a_spawner)
	{
		base.Initialize (a_spawner);
		m_rageSpline = shadowGameObject.GetComponent<RageSpline>();
		m_arrowAnimatedSprite = arrowGameObject.GetComponent<tk2dAnimatedSprite>();
		// Captured once, so every spawn starts from the same height and offsets. The inspector
		// value of shadowYPos is replaced here by the shadow's world height.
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
		// Random.value lies in [0, 1], so with minXPos -1 and maxXPos 1 a value of 0.25 gives x =
		// -0.5.
		newPos.x = minXPos + (Random.value * (maxXPos - minXPos));
		newPos.y = originalYPos;
		transform.position = newPos;
		// Kept kinematic so the piece hangs in place through the warning.
		rigidbody.isKinematic = true;
		arrowGameObject.SetActiveRecursively(true);
		m_arrowAnimatedSprite.color = new Color(1f, 1f, 1, 0.549f);
		arrowGameObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		shadowGameObject.SetActiveRecursively(true);
		m_rageSpline.SetFillColor1(new Color(0, 0, 0, 0.1f));
		// The mesh is regenerated after every fill color change, here and in Update.
		m_rageSpline.GenerateMesh(false);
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
		// Waits for a physics step, then makes the body non-kinematic and gives it only a tiny
		// downward push.
		yield return new WaitForFixedUpdate();
		rigidbody.isKinematic = false;
		rigidbody.AddForce(new Vector3(0.0f, -0.001f, 0.0f));
		fallingSound.Play();
	}

	private void OnCollisionEnter(Collision a_collision)
	{
		// Only a collider tagged Floor ends the fall; other contacts are ignored here.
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
			// The shadow follows this object through its local offset, so its world height is
			// forced back to shadowYPos each frame to keep it on the ground.
			Vector3 shadowObjectPos = shadowGameObject.transform.position;
			shadowObjectPos.y = shadowYPos;
			shadowGameObject.transform.position = shadowObjectPos;

			// Lerp clamps the height to [0, 1] before using it, and the result is scaled by 0.3.
			// With endpoints 1 and 0.2, a height of 0.5 gives 0.6, so the alpha is 0.18.
			m_rageSpline.SetFillColor1(new Color(0,0,0, Mathf.Lerp(airPieceYPosForShadowClear, airPieceYPosForShadowFull, transform.position.y) * 0.3f));
			m_rageSpline.GenerateMesh(false);
		}
		base.Update();
	}
}
