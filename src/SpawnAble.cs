/*
 * Base behaviour for pooled objects handed out by a Spawner. Initialize must supply the spawner
 * first, because scrolling and returning to the pool both use it. OnSpawn resets position, timer
 * and collider and plays the life animation. Update then either scrolls the object while alive
 * until its lifetime runs out, or, after OnDeath, scrolls it during the death animation until it
 * passes x = -5. Every end path marks the object INACTIVE and hands it back through the spawner's
 * ReturnEnemy.
 */
using UnityEngine;

public class SpawnAble : MonoBehaviour {
	
	public enum State {INACTIVE, ACTIVE, READYTOSPAWN};
	
	public enum CounterType{Ignore, Artists, Balloons, BoobsMcGee, Brides, Bridesmaids, Cakes,
		Children, Cyclists, Dogs, Eagles, Elderly, Grooms, Groomsmen, HeliKids, Hippies, Hobos, 
		Joggers,	JungleGyms, KarateBoys, MimeArtists, Priests, Proposals, Rocks, Runners, Statues, 
		Wells, Yogis};
	
	public Spawner.spawnObjectTypes myType;
	protected State m_state;
	public CounterType counterType;
	public bool moveAtSpeedOfGroundDuringLife;
	
	public string lifeSpriteAnimationName;
	public string deathSpriteAnimationName;
	
	public float timeTillSelfDestruct = 1.0f;
	public bool moveAtSpeedOfGroundDuringDeath = true;
	
	protected Vector3 m_startingPos;
	public bool isKilledIfTouchedByBird;
	public float spawnerDelayAfterwards;
	public float additionalScrollAmount;
	
	// used to keep track of things
	protected float m_timeSinceSpawned = 0;
	protected Spawner m_spawner;
	protected bool m_isDeathScroll;
	
	public AudioSource deathSound;
	public AudioSource lifeSound;
	
	#region Getters/Setters
	public State state
	{	get { return m_state; }
		set	{ m_state = value; }
	}
	#endregion
	
	protected virtual void Awake()
	{
		// The scene position at Awake becomes the spot each OnSpawn moves the object back to.
		m_state = State.READYTOSPAWN;
		m_startingPos = transform.position;
	}
	
	// Use this for initialization
	protected virtual void Start () 
	{
		// Any animation event on this sprite returns the object to the spawner.
		this.GetComponent<tk2dAnimatedSprite>().animationEventDelegate = OnDeathAnimFinished;
	}
	
	public virtual void OnSpawn()
	{
		// Clears any immunity set by MakeImmuneToBird1Round, so immunity lasts only until the next
		// spawn.
		if(collider != null)
			collider.isTrigger = false;
		
		m_isDeathScroll = false;
		m_timeSinceSpawned = 0;
		m_state = State.ACTIVE;
		transform.position = m_startingPos;
		gameObject.SetActiveRecursively(true);

		this.GetComponent<tk2dAnimatedSprite>().Play(lifeSpriteAnimationName);
		
		if(animation != null)
		{
			animation.Play();
		}
		
		if(lifeSound != null)
		{
			lifeSound.Play();
		}
	}
	
	protected virtual void OnDeath()
	{
		m_state = State.INACTIVE;
		m_isDeathScroll = true;
		this.GetComponent<tk2dAnimatedSprite>().Play(deathSpriteAnimationName);
		if(animation != null)
		{
			animation.Stop();
		}
		if(lifeSound != null)
		{
			lifeSound.Stop();
		}
		if(deathSound != null)
		{
			deathSound.Play();
		}
	}
	
	// Update is called once per frame
	protected virtual void Update () 
	{	
		if(m_isDeathScroll)
		{
			if(moveAtSpeedOfGroundDuringDeath)
			{
				Scroll();
			}
			
			// In the death phase only the position ends the object; timeTillSelfDestruct is
			// ignored.
			if(transform.position.x <= -5)
			{
				OnSelfDestruct();
			}
		}
		else
		{
			if(moveAtSpeedOfGroundDuringLife)
			{
				Scroll();
			}
			
			// The timer is checked before it is increased, so the object lives one frame past
			// timeTillSelfDestruct.
			if(m_timeSinceSpawned > timeTillSelfDestruct)
			{
				OnSelfDestruct();
			}
			
			m_timeSinceSpawned += Time.deltaTime;
		}
	}
	
	public virtual void Initialize(Spawner a_spawner)
	{
		m_spawner = a_spawner;
	}
	
	protected virtual void OnSelfDestruct()
	{
		m_state = State.INACTIVE;
		m_spawner.ReturnEnemy(this);
	}
	
	/// <summary>
	/// Has the same effect as OnSelfDestruct: marks the object inactive and returns it to the pool.
	/// </summary>
	protected virtual void OnDeathAnimFinished(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum)
	{
		m_state = State.INACTIVE;
		m_spawner.ReturnEnemy(this);
	}
	
	public virtual void OnTouchedByBird()
	{
		if(isKilledIfTouchedByBird)
		{
			OnDeath();
		}
	}
	
	/// <summary>
	/// A trigger collider stops physical collisions but still raises trigger events.
	/// </summary>
	public virtual void MakeImmuneToBird1Round()
	{
		if(collider != null)
			collider.isTrigger = true;
	}
	
	protected void Scroll()
	{
		Vector3 pos = transform.position;
		
		// Speed is (groundSpeed × groundObjectSize + additionalScrollAmount) units per second;
		// with 2, 1.5 and 1 the object moves 4 units left each second.
		pos.x -= ((m_spawner.groundSpeed * m_spawner.groundObjectSize * Time.deltaTime) + (additionalScrollAmount * Time.deltaTime));
		
		transform.position = pos;
	}
}
