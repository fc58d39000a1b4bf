/*
 * Fades two looping audio sources, a main theme and an ambient track, in and out independently.
 * The On and Off methods only set a direction flag per source. Update then moves that source's
 * volume by one full unit per second, clamped to 0 through 1, clears the flag at either end and
 * stops the source once it is silent.
 */
using UnityEngine;

public class Sounds : MonoBehaviour {

	public static Sounds current;
	
	public AudioSource mainTheme;
	public AudioSource ambientTheme;
	
	private int m_volDirection;
	private int m_ambVolDirection;

	void Awake()
	{
		if (current != null)
		{
			Debug.Log("ERROR: MORE THAN 1 SOUNDS CLASS IS ACTIVE IN THIS SCENE!!!");
		}
		
		current = this;
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if(m_volDirection == 1) // on
		{
			// Clamp01 returns exactly 1 at the top, so the equality check reliably ends the
			// fade-in; from silence it takes 1 second.
			mainTheme.volume = Mathf.Clamp01( mainTheme.volume + Time.deltaTime);
			if(mainTheme.volume == 1)
			{
				m_volDirection = 0;
			}
		}
		else if (m_volDirection == -1) // off
		{
			mainTheme.volume = Mathf.Clamp01( mainTheme.volume - Time.deltaTime);
			// The source is stopped only after its volume reaches 0, so a later On call must
			// restart playback.
			if(mainTheme.volume == 0)
			{
				mainTheme.Stop();
				m_volDirection = 0;
			}
		}
		
		if(m_ambVolDirection == 1) // on
		{
			ambientTheme.volume = Mathf.Clamp01( ambientTheme.volume + Time.deltaTime);
			if(ambientTheme.volume == 1)
			{
				m_ambVolDirection = 0;
			}
		}
		else if (m_ambVolDirection == -1) // off
		{
			ambientTheme.volume = Mathf.Clamp01( ambientTheme.volume - Time.deltaTime);
			if(ambientTheme.volume == 0)
			{
				ambientTheme.Stop();
				m_ambVolDirection = 0;
			}
		}
	}
	
	public void Main_On()
	{
		// A source that is still playing, even mid fade-out, just reverses toward full volume
		// without restarting.
		if(mainTheme.isPlaying)
		{
			m_volDirection = 1;
			return;
		}
		
		mainTheme.Play();
		m_volDirection = 1;
	}
	public void Main_Off()
	{
		// A stopped source is left as it is, with no fade state set.
		if(mainTheme.isPlaying)
		{
			m_volDirection = -1;
		}
	}
	
	public void Ambient_On()
	{
		if(ambientTheme.isPlaying)
		{
			m_ambVolDirection = 1;
			return;
		}
		
		ambientTheme.Play();
		m_ambVolDirection = 1;
	}
	public void Ambient_Off()
	{
		if(ambientTheme.isPlaying)
		{
			m_ambVolDirection = -1;
		}
	}
}
