/*
 * Routes each frame's touches to the handler for the game's current state, and each handler
 * raycasts every touch onto the GUI layer and reacts to the tag of the collider it hits. In the
 * game, direction buttons feed movement to Bird.current on every frame they are held. The drop
 * button sets a request that fires at most once per interval. The lax button acts only after
 * OnLaxPickup has made it available: pressing it starts a lax drop on the bird, and releasing it
 * ends the drop through OnLaxDrop. OnStartIngame must run at the start of each round to clear the
 * flags carried between frames.
 */
using UnityEngine;

public class TouchInput : MonoBehaviour
{
    /// <summary>
    /// Points to the last instance that ran Awake, and other scripts reach the component through
    /// it. A second active instance logs a message and then replaces the first.
    /// </summary>
    public static TouchInput current;
	
	public tk2dSprite laxButton;
	public tk2dSprite dropButton;
	
	/// <summary>
	/// Minimum number of seconds between normal drops, compared with m_timeSinceLastPoo in
	/// Update_INGAME.
	/// </summary>
	private float m_timeBetweenNormalPoos = .5f;
	private float m_timeSinceLastPoo;
	/// <summary>
	/// Per-frame flags, cleared at the top of every in-game update and set again only while a touch
	/// rests on the matching button.
	/// </summary>
	private bool m_pooPressed = false;
	/// <summary>
	/// Set by OnLaxPickup and cleared as soon as the lax button is pressed, so each pickup allows
	/// one lax drop.
	/// </summary>
	private bool m_laxAvailable = false;
	private bool m_laxPressed = false;
	/// <summary>
	/// A pending drop request that lasts across frames until the interval allows the drop or the
	/// drop touch ends over the button.
	/// </summary>
	private bool m_needToPoo = false;
	/// <summary>
	/// True from the frame a lax drop starts until the first frame in which the lax button is no
	/// longer held.
	/// </summary>
	private bool m_needToLax = false;
	/// <summary>
	/// Scale applied to a drag's vertical viewport-space movement before it is passed to
	/// Score.SetManualScroll.
	/// </summary>
	public float scoreScrollAmount = 300;
	
	void Awake()
	{
		if(current!=null)
		{
			Debug.Log("ERROR: MORE THAN 1 TOUCHINPUT IS ACTIVE IN THIS SCENE!!!");
		}
		
		current = this;
	}
	
	void Start () 
	{
	}
	
	void Update ()
	{
		// Exactly one state handler runs per frame, and the state that breaks at once ignores
		// touches entirely.
		switch(GameController.current.gameState)
		{
			case GameController.GameState.InGame:
                Update_INGAME();		
                break;
			
			case GameController.GameState.StartScreen:
                Update_STARTSCREEN();		
                break;
			
			case GameController.GameState.TuteScreen:
                Update_TUTESCREEN();
                break;
			
			case GameController.GameState.Paused:
                Update_PAUSED();
                break;
			
			case GameController.GameState.OpenFeint:
				break;
			case GameController.GameState.Credits:
                Update_CREDITS();
				break;
			
			case GameController.GameState.ScoreScreen:
                Update_SCORESCREEN();
				break;
			
			case GameController.GameState.QuitCheck:
				Update_QUITCHECK();
				break;
		}
		
		
		// GetKey is true on every frame Escape is held, and the state check stops QuitCheck from
		// being called again once the quit check is showing.
		if(Input.GetKey(KeyCode.Escape) && GameController.current.gameState != GameController.GameState.QuitCheck)
		{
			GameController.current.QuitCheck();
		}
	}
	
	private void Update_QUITCHECK()
	{
		// Returns as soon as either button acts, so the remaining touches in that frame are not
		// looked at.
		for(int i = 0; i < Input.touches.Length; ++i)
		{
			RaycastHit hitInfo;
			// The ray reaches 100 units and can only hit colliders on the GUI layer, and the
			// in-game handler uses 200 units.
			if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.touches[i].position), out hitInfo, 100, 1 << LayerMask.NameToLayer("GUI")))
			{
				if(Input.touches[i].phase == TouchPhase.Ended)
				{
					switch(hitInfo.collider.tag)
					{
						case "btn_QuitNo":
							GameController.current.CloseQuitCheck();
						return;
						
						case "btn_QuitYes":
							Application.Quit();
						return;
					}
				}
			}
		}
	}
	
	private void Update_SCORESCREEN()
	{
		for(int i = 0; i < Input.touches.Length; ++i)
		{
			RaycastHit hitInfo;
			if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.touches[i].position), out hitInfo, 100, 1 << LayerMask.NameToLayer("GUI")))
			{
				
                // deltaPosition is the finger's movement this frame in pixels, and
                // ScreenToViewportPoint turns it into a fraction of the screen.
                if (Input.touches[i].phase == TouchPhase.Moved)
                {
					
					if(hitInfo.collider.tag == "btn_Scroll")
					{
						// On a 960-pixel-high screen, a 96-pixel drag gives 0.1, and 0.1 × 300 × a
						// 0.016 s frame passes a scroll of 0.48.
						Score.current.SetManualScroll(Camera.mainCamera.ScreenToViewportPoint(new Vector3(Input.touches[i].deltaPosition.x, Input.touches[i].deltaPosition.y)).y*scoreScrollAmount*Time.deltaTime);
					}  
                }
				else if(Input.touches[i].phase == TouchPhase.Ended)
				{
					// Leaving the score screen returns at once, before any other touch is handled.
					if(hitInfo.collider.tag == "btn_Menu")
					{
						GameController.current.OnCloseScoreScreen();
						return;
					}
					else if(hitInfo.collider.tag == "btn_Scroll")
					{
						// The last movement of a drag that ends, or is cancelled, over the scroll
						// area is applied in the same way.
						Score.current.SetManualScroll(Camera.mainCamera.ScreenToViewportPoint(new Vector3(Input.touches[i].deltaPosition.x, Input.touches[i].deltaPosition.y)).y*scoreScrollAmount*Time.deltaTime);
					}  
				}
				else if(Input.touches[i].phase == TouchPhase.Canceled)
				{
					if(hitInfo.collider.tag == "btn_Scroll")
					{
						Score.current.SetManualScroll(Camera.mainCamera.ScreenToViewportPoint(new Vector3(Input.touches[i].deltaPosition.x, Input.touches[i].deltaPosition.y)).y*scoreScrollAmount*Time.deltaTime);
					}
				}                
			}
		}
	}
	
	/// <summary>
	/// Only the menu button is handled here, and it goes back to the start screen.
	/// </summary>
	private void Update_TUTESCREEN()
	{
		for(int i = 0; i < Input.touches.Length; ++i)
		{
			RaycastHit hitInfo;
			if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.touches[i].position), out hitInfo, 100, 1 << LayerMask.NameToLayer("GUI")))
			{
				
                if (Input.touches[i].phase == TouchPhase.Ended)
                {
                    switch (hitInfo.collider.tag)
                    {
                        case "btn_Menu":
							GameController.current.StartScreen();
                            return;
                    } 
                }                
            }
		}
		
	}
	
	private void Update_CREDITS()
	{		
		for(int i = 0; i < Input.touches.Length; ++i)
		{
			RaycastHit hitInfo;
			if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.touches[i].position), out hitInfo, 100, 1 << LayerMask.NameToLayer("GUI")))
			{
				
                if (Input.touches[i].phase == TouchPhase.Ended)
                {
                    switch (hitInfo.collider.tag)
                    {
                        case "btn_Menu":
							GameController.current.StartScreen();
                            return;
                    }
                }                
            }
		}
	}
	
	/// <summary>
	/// Only resume and menu are handled, and the in-game handler does not run in this state, so
	/// bird controls do nothing while paused.
	/// </summary>
	private void Update_PAUSED()
	{
		for(int i = 0; i < Input.touches.Length; ++i)
		{
			RaycastHit hitInfo;
			if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.touches[i].position), out hitInfo, 100, 1 << LayerMask.NameToLayer("GUI")))
			{
                if (Input.touches[i].phase == TouchPhase.Ended)
                {
                    switch (hitInfo.collider.tag)
                    {
				        case "btn_Resume":
				            GameController.current.Resume();
				            return;
					
				        case "btn_Menu":
				            GameController.current.OnMainMenuFromPause();
				            return;
                    } 
                }                
            }
		}
	}
	
	private void Update_STARTSCREEN()
	{
		for(int i = 0; i < Input.touches.Length; ++i)
		{
			RaycastHit hitInfo;
			if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.touches[i].position), out hitInfo, 100, 1 << LayerMask.NameToLayer("GUI")))
			{
                if (Input.touches[i].phase == TouchPhase.Ended)
                {
                    switch (hitInfo.collider.tag)
                    {
                        case "btn_Start":
				            GameController.current.PlayGame();
                            return;
					
                        case "btn_Credit":
				            GameController.current.Credits();
                            return;
					
                        case "btn_Tute":
				            GameController.current.Tutorial();
                            return;
					
				        case "btn_OpenFeint":
				            GameController.current.OpenFeint();
				            return;
					
				        // Flips isSoundOn and mirrors it in the global listener volume (1 or 0)
				        // and in which sound sprite is shown. This case breaks instead of
				        // returning, so the remaining touches in the frame are still checked.
				        case "btn_Sound":
                      
							GameController.current.isSoundOn = !GameController.current.isSoundOn;
							if(GameController.current.isSoundOn)
							{
								AudioListener.volume=1;
							    GameController.current.soundOnSprite.active=true;
							    GameController.current.soundOffSprite.active=false;	
						
							}
							else
							{
								AudioListener.volume=0;
							    GameController.current.soundOnSprite.active=false;
							    GameController.current.soundOffSprite.active=true;	
					
							}
                        break;
				
                    }
                }                
            }
		}
	}
	
	private void Update_INGAME()
	{
        // Both pressed flags are reset every frame, so they describe only the touches resting on
        // the buttons right now.
        m_pooPressed = false;
		
		m_laxPressed = false;
		
        // When the bird is not alive, all in-game touches are skipped, including pause, and the
        // drop timer stops advancing.
        if (Bird.current.state == Bird.State.ALIVE)
        {
            for (int i = 0; i < Input.touches.Length; ++i)
            {
                RaycastHit hitInfo;
                if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.touches[i].position), out hitInfo, 200, 1 << LayerMask.NameToLayer("GUI")))
                {                   
					
					// Held touches keep adding movement every frame and keep the drop and lax
					// buttons pressed.
					if(Input.touches[i].phase == TouchPhase.Moved || Input.touches[i].phase == TouchPhase.Stationary)
					{
						
					    switch (hitInfo.collider.tag)
					    {
					        case "LeftBtn":
					            Bird.current.AddMovement(new Vector3(-1, 0, 0));
					            break;
					
					        case "RightBtn":
					            Bird.current.AddMovement(new Vector3(1, 0, 0));
					            break;
					
					        case "TopBtn":
					            Bird.current.AddMovement(new Vector3(0, 1, 0));
					            break;
					
					        case "BottomBtn":
					            Bird.current.AddMovement(new Vector3(0, -1, 0));
					            break;
							
							case "DropBtn":
					            m_pooPressed = true;
					            break;
							
							case "LaxBtn":
							    m_laxPressed = true;
								break;
					    }
						
					}
					else if(Input.touches[i].phase == TouchPhase.Began)
					{					
						switch (hitInfo.collider.tag)
					    {
					        case "LeftBtn":
					            Bird.current.AddMovement(new Vector3(-1, 0, 0));
					            break;
					
					        case "RightBtn":
					            Bird.current.AddMovement(new Vector3(1, 0, 0));
					            break;
					
					        case "TopBtn":
					            Bird.current.AddMovement(new Vector3(0, 1, 0));
					            break;
					
					        case "BottomBtn":
					            Bird.current.AddMovement(new Vector3(0, -1, 0));
					            break;
							
							case "DropBtn":
					            m_pooPressed = true;
					            break;
							
							case "btn_Pause":
								GameController.current.Pause();
								break;
					    }
						
					}
					else if(Input.touches[i].phase == TouchPhase.Ended)
					{
						// Lifting the finger over the drop button cancels a drop still waiting for
						// the interval. A touch that slides off the button first leaves the
						// request pending.
						if(hitInfo.collider.tag == "DropBtn")
						{
							m_needToPoo = false;
						}
					}

                }
            }			
			
			if(m_pooPressed){
				m_needToPoo = true;				
			}
			else
			{
				// Whenever drop is not held, the button is set back to the Buttons0003 sprite, and
				// this happens every frame.
				dropButton.SwitchCollectionAndSprite(dropButton.collection, dropButton.GetSpriteIdByName("Buttons0003"));
			}

			// The timer starts at 0, so with the 0.5 s interval, holding drop fires the first drop
			// after half a second and then one about every 30 frames at 60 fps.
			if(m_timeSinceLastPoo >= m_timeBetweenNormalPoos && m_needToPoo)
			{
				Bird.current.OnDropPoo();				
				m_needToPoo = false;
				m_timeSinceLastPoo = 0;
			}
			// The timer advances after the check, so the interval after a drop starts counting
			// from that drop's frame.
			m_timeSinceLastPoo+=Time.deltaTime;
			
			// Clearing m_laxAvailable keeps StartLaxDropPoo from being called again while the
			// button stays held.
			if(m_laxPressed && m_laxAvailable)
			{
				m_needToLax = true;
				Bird.current.StartLaxDropPoo();
				m_laxAvailable = false;
			}
			
			// m_laxPressed was reset at the top of the frame, so this runs on the first frame in
			// which no touch holds the lax button.
			if(m_needToLax && !m_laxPressed)
			{
				m_needToLax = false;
				OnLaxDrop();
			}
        }
	}
	
	/// <summary>
	/// Clears the timer and every input flag, including lax availability, so nothing pending from
	/// an earlier round carries over.
	/// </summary>
	public void OnStartIngame(){
		m_timeSinceLastPoo = 0;
        m_pooPressed = false;
		
		m_laxAvailable = false;
		m_laxPressed = false;
		
		m_needToPoo = false;
		m_needToLax = false;
	}
	
	/// <summary>
	/// Drops a pending lax end without calling OnLaxDrop, so the button's look and EndLaxDropPoo
	/// are not touched.
	/// </summary>
	public void SetLaxButtonUnpressed(){
		m_needToLax = false;
		m_laxPressed = false;
	}
	
	/// <summary>
	/// Makes the lax button usable and fully opaque, and OnLaxDrop later dims it to 0.2 alpha.
	/// </summary>
	public void OnLaxPickup(){
		m_laxAvailable =true;
		laxButton.color = new Color(1f,1f,1f,1f);
	}
	
	/// <summary>
	/// Restores the Buttons0001 sprite, dims the button to show it is spent, clears both flags and
	/// tells the bird the lax drop is over.
	/// </summary>
	private void OnLaxDrop(){
		laxButton.SwitchCollectionAndSprite(laxButton.collection, laxButton.GetSpriteIdByName("Buttons0001"));
		laxButton.color = new Color(1f,1f,1f,.2f);
		m_laxPressed = false;
		m_laxAvailable =false;
		
		Bird.current.EndLaxDropPoo();
	}
}
