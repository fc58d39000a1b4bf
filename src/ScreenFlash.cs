/*
 * Fades a full-screen overlay object up to opaque and back down in a chosen color, and calls an
 * optional callback at the opaque peak. Flash sets the color with zero alpha, shows the object and
 * starts the fade-in. Update then moves alpha by speed times frame time each frame and hides the
 * object again when it returns to zero.
 */
using UnityEngine;
using System.Collections;

public class ScreenFlash : MonoBehaviour {
	
	public delegate void MidFlashCallback();
		
	public static ScreenFlash current;
	
	public GameObject fadeObject;
	public Material fadeObjectMaterial;
	
	/// <summary>
	/// Fade phase: 1 fades in, -1 fades out, 0 is idle and leaves Update with nothing to do.
	/// </summary>
	private int m_flashDirection = 0;
	private MidFlashCallback m_midFlashCallback;
	private float m_flashSpeed;
		
	void Awake()
	{
		if (current != null)
		{
			Debug.Log("ERROR: MORE THAN 1 SCREENFLASH IS ACTIVE IN THIS SCENE!!!");
		}
		
		current = this;
	}
	// Use this for initialization
	void Start () {
		fadeObjectMaterial.color = new Color(1,1,1,0);
		fadeObject.active = false;
	}
	
	/// <summary>
	/// Calling this during a flash restarts it from zero alpha and replaces the pending callback.
	/// </summary>
	public void Flash(Color a_color, float a_flashSpeed, MidFlashCallback a_midFlashCallback)
	{
		m_midFlashCallback = a_midFlashCallback;
		m_flashSpeed = a_flashSpeed;
		fadeObject.active = true;
		// Only the RGB of the given color is used; alpha always starts at 0.
		a_color.a = 0;
		fadeObjectMaterial.color = a_color;
		m_flashDirection = 1;
	}
	
	void Update()
	{
		if(m_flashDirection == 0)
		{
			return;
		}
		
		if(m_flashDirection == 1)
		{
			Color newColor = fadeObjectMaterial.color;
			newColor.a += Time.deltaTime * m_flashSpeed;
			
			// With a speed of 4, alpha reaches 1 after 0.25 s and fades back out in another 0.25
			// s.
			if(newColor.a >= 1)
			{
				newColor.a = 1;
				m_flashDirection = -1;
				
				// Runs once per flash, at full opacity, while the overlay covers the screen.
				if(m_midFlashCallback != null)
				{
					m_midFlashCallback();
				}
			}
			
			fadeObjectMaterial.color = newColor;
		}
		else
		{
			Color newColor = fadeObjectMaterial.color;
			newColor.a -= Time.deltaTime * m_flashSpeed;
			
			if(newColor.a <= 0)
			{
				newColor.a = 0;
				m_flashDirection = 0;
				fadeObject.active = false;
			}
			fadeObjectMaterial.color = newColor;
		}
	}
	
	
	/// <summary>
	/// Fixed white blink: alpha steps through 0.5, 1, 0.5 and 0 at 0.05 s intervals, then the
	/// overlay is hidden.
	/// </summary>
	IEnumerator Flash_Coroutine()
	{
		yield return new WaitForSeconds(0.05f);
		fadeObjectMaterial.color = new Color(1,1,1,0.5f);
		yield return new WaitForSeconds(0.05f);
		fadeObjectMaterial.color = new Color(1,1,1,1f);
		yield return new WaitForSeconds(0.05f);
		fadeObjectMaterial.color = new Color(1,1,1,0.5f);		
		yield return new WaitForSeconds(0.05f);
		fadeObjectMaterial.color = new Color(1,1,1,0f);
		fadeObject.active = false;
	}
}
