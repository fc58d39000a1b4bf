/*
 * A drop from the bird, kept in the bird's pool. It waits hidden and NOT_DROPPED; Drop shows it at
 * the bird, turned by the given euler rotation, and lets it fall along its turned down direction,
 * playing the sprite animation of its type. A hit on a PooAble tells that target, and after that
 * or on the Floor the drop hides again, ready for the next one.
 */
using UnityEngine;

public class Poo : MonoBehaviour
{
	public enum State
	{
		NOT_DROPPED,
		DROPPED
	}
	
	public enum Type
	{
		NORMAL,
		LARGE
	}
	
	public string normalSpriteAnimationName;
	public string largeSpriteAnimationName;
	public float fallSpeed = 2f;
	
	private State m_state = State.NOT_DROPPED;
	
	public State state
	{
		get { return m_state; }
	}
	
	void Awake()
	{
		Hide();
	}
	
	public void Drop(Vector3 a_position, Vector3 a_eulerRotation, Type a_type)
	{
		m_state = State.DROPPED;
		transform.position = a_position;
		transform.eulerAngles = a_eulerRotation;
		gameObject.active = true;
		rigidbody.velocity = transform.rotation * Vector3.down * fallSpeed;
		GetComponent<tk2dAnimatedSprite>().Play(a_type == Type.LARGE ? largeSpriteAnimationName : normalSpriteAnimationName);
	}
	
	void OnCollisionEnter(Collision a_collision)
	{
		if (m_state != State.DROPPED)
		{
			return;
		}
		
		switch (a_collision.gameObject.tag)
		{
			case "PooAble":
				a_collision.gameObject.GetComponent<PooAble>().OnPooTouch();
				Hide();
				break;
				
			case "Floor":
				Hide();
				break;
		}
	}
	
	private void Hide()
	{
		m_state = State.NOT_DROPPED;
		rigidbody.velocity = Vector3.zero;
		gameObject.active = false;
	}
}
