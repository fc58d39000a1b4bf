using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class PooSpray
{
	
	public float[] zrotation;
}

public class Bird : MonoBehaviour 
{	
	private const int pooArraySize = 20;
	private Vector3 m_moveDirection;
	
	private Poo[] m_poos;
	private State m_state;
	
	public static Bird current;
	
	
	public float moveSpeed = 100;
	public GameObject pooExplodeParticles;
	
	public GameObject pooPrefab; // so we can respawn usw
	public GameObject laxPrefab;
	public ScrollUv_X groundObject;
	
	private float m_screenLimitLeft;
	private float m_screenLimitRight;
	
	private bool m_laxButtonPressed;
	private float m_timeSinceLastLaxButtonFirstPressed = 0;
	
	public float timeTillLaxExplode = 3;
	public float timeTillLargePoo = 2;
	public float laxMultiplier = 5;
	public PooSpray[] laxSprayAmounts;

	public float maxYPosition = 0.859787f;
	public float maxSpeed = 2;
	public float tiltAmount = -15;
	public float tiltSmoothness = 1000;
	
	// Animation manager to save CPU time
	private bool isFlapAnimSlow = true;
	
	private bool m_isDeathScroll;
	
	// Sound Variables
	public AudioSource laxChargeSound; 

	public AudioSource laxExplodeSound; 
	public AudioSource collisionSound; 
	public AudioSource laxAttackSound;

	public AudioClip[] pooSounds;
	private int m_currentPooSound = 0;
	
	private Vector3 m_lastTiltRotation;
	
	/// <summary>
	/// Properties
	/// </summary>
	public State state
	{
		get
		{
			return m_state;
		}
	}
	
	void Awake()
	{
		if(current != null)
		{
			Debug.Log("ERROR: MORE THAN 1 BIRD IS ACTIVE IN THIS SCENE!!!");
		}
		
		current = this;
	}
	
	// Use this for initialization
	void Start () 
	{
		GetComponent<tk2dAnimatedSprite>().animationEventDelegate = OnDeathAnimFinished;
		
		rigidbody.isKinematic = false;
		m_poos = new Poo[pooArraySize];
		
		for (int i = 0; i < pooArraySize ; ++i) 
		{	
			m_poos[i] = ((GameObject)Instantiate(pooPrefab)).GetComponent<Poo>();
		}
		m_screenLimitLeft = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, Mathf.Abs(Camera.main.transform.position.z - transform.position.z))).x + 0.23f;
		m_screenLimitRight = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, Mathf.Abs(Camera.main.transform.position.z - transform.position.z))).x - 0.23f;

	}
	
	
	void FixedUpdate () 
	{
		if(m_state == State.ALIVE)
		{
			// Handle Animation
			Vector3 playerDirection = m_moveDirection;
			if(playerDirection.x + playerDirection.y == 0)
			{
				// Play slow animation
				if(!isFlapAnimSlow)
				{
					GetComponent<tk2dAnimatedSprite>().anim.clips[0].fps = 24;
					isFlapAnimSlow = true;
				}
			}
			else
			{
				// Play fast animation
				if(isFlapAnimSlow)
				{
					GetComponent<tk2dAnimatedSprite>().anim.clips[0].fps = 40;
					isFlapAnimSlow = false;
				}
			}
			
			
			// add movement direction
			rigidbody.AddForce(m_moveDirection * Time.deltaTime * moveSpeed);
			
			// check if birds speed is too fast
			Vector3 vel = rigidbody.velocity;
			if(vel.sqrMagnitude > maxSpeed*maxSpeed) // we'll use squared magnitude because it doesn't require a costly sqare root operation
			{
				rigidbody.velocity = rigidbody.velocity.normalized * maxSpeed;
			}
			
			// reset direction
			m_moveDirection = Vector3.zero;
			
			// now we need to keep the player inside of the game space or otherwise we would open up the world and le n00b players never see
			// L33T NEW CONTENT!!!
			
			// fetch current position
			Vector3 position = transform.position;
			
			// stop player flying into the air :D
			if(position.y > maxYPosition)
			{
				position.y = maxYPosition;
				transform.position = position;
			}
			
			// left
			if(position.x < m_screenLimitLeft)
			{
				position.x = m_screenLimitLeft;
				transform.position = position;
			}
			// right
			else if(position.x > m_screenLimitRight)
			{
				position.x = m_screenLimitRight;
				transform.position = position;
			}
			
			//Do Tilt
			Vector3 v = new Vector3(0, 0, -(playerDirection.x-playerDirection.y)*tiltAmount);
			v = Vector3.Lerp(m_lastTiltRotation, v, tiltSmoothness*Time.deltaTime);
			transform.localEulerAngles = m_lastTiltRotation = v;
		}
	}
	
	void Update () 
	{
		if(m_state == State.ALIVE)
		{
			// check if this lax should explode
			if(m_laxButtonPressed)
			{
				m_timeSinceLastLaxButtonFirstPressed += Time.deltaTime;
			}
			
			if(m_timeSinceLastLaxButtonFirstPressed >= timeTillLaxExplode) // lax explode
			{
				OnLaxExplode();
			}
		}
		
		if(m_isDeathScroll)
		{
			Vector3 pos = transform.position;
			pos.x -= groundObject.scrollSpeed * Time.deltaTime;
			transform.position = pos;
		}
	}
	
	void OnCollisionEnter(Collision a_collision)
	{
		if(GameController.current.gameState == GameController.GameState.InGame)
		{
			switch(a_collision.gameObject.tag)
			{
			case "PooAble":
			case "Floor":
			case "SolidObject":
				OnBirdExplode();
				break;
				
			case "Lax":
				a_collision.gameObject.GetComponent<Pickup>().OnTouchedByBird();
				
				// increase lax charge
				TouchInput.current.OnLaxPickup();
				
				break;
			case "Balloon_Holder":
				OnBirdExplode();
				break;
				
			case "Balloon_Danger":
				a_collision.transform.parent.GetComponent<Spawnable_Balloon>().OnBalloonDangerHit();
				break;
			
			case "Balloon_HitZone":
				a_collision.transform.parent.GetComponent<Spawnable_Balloon>().OnBalloonStringHit();
				break;
			
			case "Helicopter":
				OnBirdExplode();
				a_collision.transform.parent.GetComponent<PooAble_Helicopter>().OnHelicopterHit();
			break;
			}
		}
	}
	
	public void AddMovement(Vector3 a_dir)
	{
		if(animation.isPlaying)
		{
			if(transform.position.x >= -1.3)
				animation.Stop();
		}
		
		m_moveDirection = a_dir;
	}
	
	public void OnDropPoo()
	{
		for (int i = 0; i < m_poos.Length ; ++i) 
		{
			if(m_poos[i].state == Poo.State.NOT_DROPPED)
			{	    
				// Play Bird Animation
				m_poos[i].Drop(transform.position, Vector3.zero, Poo.Type.NORMAL);
				GetComponent<tk2dAnimatedSprite>().Play("Bird_QuickPoo");
				
				PlayPooDropSound();
				break;
			}
		}
	}
	
	public void StartLaxDropPoo()
	{
		if(!m_laxButtonPressed)
		{
			m_laxButtonPressed = true;
			m_timeSinceLastLaxButtonFirstPressed = 0;
			
			// charge sound
			GetComponent<tk2dAnimatedSprite>().Play("BirdLaxCharge");//anim laden
			laxChargeSound.Play();
		}
	}
	
	public void EndLaxDropPoo()
	{	
		m_laxButtonPressed = false;
		
		// calculate how many poos maybe we need to throw
		int l_shotsAmountPoos = Mathf.RoundToInt(m_timeSinceLastLaxButtonFirstPressed * laxMultiplier);
		
		// cap to a minimum of 3 shots and maximum of 10 shots
		if(l_shotsAmountPoos < 3)
		{
			l_shotsAmountPoos = 3;
		}
		else if(l_shotsAmountPoos >= 10)
		{
			l_shotsAmountPoos = 10;
			
			CU_Achievements.current.GrantAchievement(CU_Achievements.Achievements.BIGGEST_LAXATTCK);
		}
		
		int l_laxSprayIndex = (l_shotsAmountPoos - 3); // we handle from 3 to 10 and the index needs to start at 0
		
		laxChargeSound.Stop();
		laxAttackSound.Play();
		
		for (int i = 0; i < l_shotsAmountPoos ; ++i) 
		{
			for (int j = 0; j < m_poos.Length ; ++j) 
			{
				if(m_poos[j].state == Poo.State.NOT_DROPPED)
				{
					m_poos[j].Drop(transform.position, new Vector3(0,0,laxSprayAmounts[l_laxSprayIndex].zrotation[i]), Poo.Type.LARGE);
					break;
				}
			}
		}
		GetComponent<tk2dAnimatedSprite>().Play("Bird_Fly");
	}
	
	private void OnLaxExplode()
	{
		// lax explode sound
		laxChargeSound.Stop();
		laxExplodeSound.Play();
		
		// btw let's snap it out to be sure it snaps out
		m_laxButtonPressed = false;
		TouchInput.current.SetLaxButtonUnpressed();
		
		// set birds position to right place
		m_isDeathScroll = true;
		
		// Death Animation
		GetComponent<tk2dAnimatedSprite>().Play("BirdPoopExplode");
		
		// add physics
		rigidbody.isKinematic = true;
		collider.isTrigger = true;
		
		m_state = State.EXPLODING;
		
		// prepare poo explode particles
		Vector3 pos = pooExplodeParticles.transform.position;
		pos.x = transform.position.x;
		pos.y = transform.position.y;
		pooExplodeParticles.transform.position = pos;
		
		pooExplodeParticles.renderer.sharedMaterial.color = Color.white;
		
		StartCoroutine(PooExplode_Coroutine());
		StartCoroutine(Death_Coroutine());
	}
	
	IEnumerator PooExplode_Coroutine ()
	{
		yield return new WaitForSeconds(0.1f);
		
		pooExplodeParticles.active = true;
	}
	
	public void ClearLax()
	{
		// reset
		m_timeSinceLastLaxButtonFirstPressed = 0;
		
		// fade out explode particles
		StartCoroutine(ClearLax_Coroutine());
	}
	
	IEnumerator ClearLax_Coroutine()
	{
		Color col = Color.white;
		
		while(col.a > 0.0f)
		{
			yield return new WaitForEndOfFrame();
			col = pooExplodeParticles.renderer.sharedMaterial.color;
			col.a -= Time.deltaTime;
			pooExplodeParticles.renderer.sharedMaterial.color = col;
		}
		
		pooExplodeParticles.active = false;
	}
	
	
	private void OnBirdExplode()
	{
		// Sound
		collisionSound.Play(); 
		
		#if UNITY_IPHONE
		// Vibrate!
		iPhoneUtils.Vibrate ();
		#endif
		
		m_isDeathScroll = true;
		
		// Death Animation
		GetComponent<tk2dAnimatedSprite>().Play("Bird_Explode");
		
		// add physics
		rigidbody.isKinematic = true;
		collider.isTrigger = true;
		
		m_state = State.EXPLODING;
		
		// if player is charging a lax shit place shit back to nochargin before we respawn this fukin bitch!
		laxChargeSound.Stop();
		
		StartCoroutine(Death_Coroutine());
	}
	
	protected void OnDeathAnimFinished (tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum)
	{
		sprite.Stop();
		renderer.enabled = false;
		collider.isTrigger = true;
	}
	
	IEnumerator Death_Coroutine()
	{
		yield return new WaitForSeconds(3);
		
		GameController.current.OnDeath();
	}
	
	public void OnBird_Spawn()
	{
		// make hitbox solid again
		collider.isTrigger = false;
		renderer.enabled = true;
		
		m_isDeathScroll = false;
		GetComponent<tk2dAnimatedSprite>().Play("Bird_Fly");
		GetComponent<tk2dAnimatedSprite>().anim.clips[0].fps = 24;
		isFlapAnimSlow = true;
		
		// Reset physics
		rigidbody.isKinematic = false;
		
		m_state = State.ALIVE;
		m_laxButtonPressed = false;
		m_timeSinceLastLaxButtonFirstPressed = 0;
	}

private void PlayPooDropSound(){
	
	AudioSource.PlayClipAtPoint(pooSounds[m_currentPooSound],transform.position);
				m_currentPooSound++;
	
	
	if(m_currentPooSound == pooSounds.Length)
			m_currentPooSound = 0;
}

	public enum State
	{
		ALIVE,
		EXPLODING
	}
}
