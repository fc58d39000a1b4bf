using UnityEngine;
using System.Collections;

/// <summary>
/// This class manages game state, as well as how GUI elements are displayed
/// </summary>
public class GameController : MonoBehaviour {  
  public enum GameState {
    /// <summary>
    /// Start Screen
    /// </summary>
    StartScreen,
    /// <summary>
    /// Main play state
    /// </summary>
    InGame,
    /// <summary>
    /// Pause state
    /// </summary>
    Paused,
    /// <summary>
    /// Tutorial screen
    /// </summary>
    TuteScreen,
    /// <summary>
    /// Open feint
    /// </summary>
    OpenFeint,
    /// <summary>
    /// Credits
    /// </summary>
    Credits,
    /// <summary>
    /// Score screen
    /// </summary>
    ScoreScreen,
    /// <summary>
    /// Quit confirmation
    /// </summary>
    QuitCheck
  }
  
  public static GameController current;
  public GameState gameState;
  
  public GameObject guiInGame;
  public GameObject guiStart;
  public GameObject guiTute;
  public GameObject guiPause;
  public GameObject guiCredits;
  public GameObject guiScore;
  public GameObject guiQuitCheck;
  
  private GameObject m_currentScreen;
  
  public GameObject soundOnSprite;
  public GameObject soundOffSprite;
  
  public string videoFile = "intro.mp4";
  
  public bool isSoundOn = true;
  
  public int playRoundsCount = 0;
  
  public GameObject startingBlackOut;
  
  /// <summary>
  /// Scrollers that need to be stopped when the game begins.. ie the Lives count and Score count that
  /// are in the GUI group so that they do not scroll down with rest of GUI
  /// </summary>
  public ScrollUv_X[] itemsToStopXScrolling;
  
  public GameObject guiLevelUp;
  
  public string bundleIdentifier = "com.LorlaRix.BirdJerk";
  
  private GameState m_lastGameState;
  private GameObject m_lastGameScreen;
  
  public Animation[] animationsAtStartToActivate;
  
  private void Awake() {
    if(current != null) {
      Debug.Log("ERROR: MORE THAN 1 GAMECONTROLLER IS ACTIVE IN THIS SCENE!!!");
    }
    
    current = this;
    gameState = GameState.StartScreen;
  }
  
  private void Start() {    
    // This will eventually call StartScreen()
    PlayVideo();       
  }
   
  public void OnDeath() {
    ScoreScreen();
    
    Sounds.current.Main_On();
    Sounds.current.Ambient_Off();
  }
  
  public void OnCloseScoreScreen() {
    ScreenFlash.current.Flash( Color.black, 4f, OnCloseScoreScreen_MidFlash );
  }
  
  public void OnCloseScoreScreen_MidFlash() {      
    StartScreen();
    
    EtceteraAndroid.askForReview( 8, 0, 4, "Having fun?", "Dump your review on the Android Market", bundleIdentifier );   
  }
  
  public void OnMainMenuFromPause() {      
    AudioListener.pause = false;
    Spawner.current.ForceReturnAll();
    Sounds.current.Main_On();
    Sounds.current.Ambient_Off();
    StartScreen();
  }
  
  public void PlayVideo() {
    Screen.sleepTimeout = 0f;
    iPhoneUtils.PlayMovie( videoFile, Color.black, iPhoneMovieControlMode.CancelOnInput, iPhoneMovieScalingMode.AspectFit );
    StartCoroutine( DelayedStartScreen() );
  }
  
  IEnumerator DelayedStartScreen() {
    yield return new WaitForSeconds( 1f );
    
    // we call this as soon as possible since we can't ask for one with Google's ad stuff if we aren't showing the AD
    if( CU_Ads.current.isAdsEnabled ) {
      CU_Ads.current.RequestFullScreenAd();  
    }
    guiTute.SetActiveRecursively( false );
    Destroy( startingBlackOut );
    StartScreen();
    Sounds.current.Main_On();
    Sounds.current.Ambient_Off();
  }
  
  /// <summary>
  /// Show me start screen
  /// </summary>
  public void StartScreen() {
    Spawner.current.ResetColorVariation();
    
    // Display a full screen ad once more than 8 rounds have been played
    if( CU_Ads.current.isAdsEnabled ) {
      if( playRoundsCount > 8 ) {
        if( CU_Ads.current.isFullScreenAdReady ) {
          CU_Ads.current.ShowFullScreenAd();
          playRoundsCount = 0;
        }
        // Display the banner ad if we failed to show a full screen ad
        else {
          CU_Ads.current.ShowBanner();
        }
      }
      // Display the banner ad
      else {
        CU_Ads.current.ShowBanner();
      }
    }
    
    Time.timeScale = 1f;
    Screen.sleepTimeout = 60f;
    
    // Set active screen to be 'start'
    if( gameState != GameState.TuteScreen ) {
      Bird.current.OnBird_Spawn();
      if( CU_Ads.current.isAdsEnabled ) {
        Bird.current.animation.Play( "Spawn" );
      }
      else {
        Bird.current.animation.Play( "Spawn_NoAd" );
      }
    }
    
    if( m_currentScreen != null ) {
      m_currentScreen.SetActiveRecursively( false );
    }
    guiStart.SetActiveRecursively( true );
    guiStart.SampleAnimation( guiStart.animation.clip, 0f );
    m_currentScreen = guiStart;
    
    // make sure we turn off OpenFeint button in case we just cancelled out of it
    if( CU_Achievements.current.connectingGraphic.gameObject.active ) {
      CU_Achievements.current.achievementWindowButton.SetActiveRecursively( false );  
    }
    
    // Toggle sound sprites
    if( isSoundOn ) {
      GameController.current.soundOnSprite.active = true;
      GameController.current.soundOffSprite.active = false;
    }
    else {
      GameController.current.soundOnSprite.active = false;
      GameController.current.soundOffSprite.active = true;
    }

    gameState = GameState.StartScreen;
  }
  
  public void PlayGame() {
    playRoundsCount++;
    CU_Ads.current.HideBanner();
    
    Sounds.current.Main_Off();
    Sounds.current.Ambient_On();
    
    // Turn off sleeping because we are in-game
    Screen.sleepTimeout = 0f;
    
    Spawner.current.OnStartGame();
    Bird.current.OnBird_Spawn();
    
    // Set active screen to be 'inGame'
    guiInGame.SetActiveRecursively( true );
    m_currentScreen = guiInGame;
    
    // Ensure openfeint/OpenFeint is not active when resumed
    CU_Achievements.current.connectingGraphic.gameObject.SetActiveRecursively( false );
    
    Score.current.Reset();
    
    TouchInput.current.OnStartIngame(); 
    
    TouchInput.current.laxButton.color = new Color( 1f, 1f, 1f, 0.2f );
    
    gameState = GameState.InGame;
    
    for( int i = 0; i < animationsAtStartToActivate.Length; i++ ) {
      animationsAtStartToActivate[i].Play();  
    }
    
    StartCoroutine( DelayedDisableStartScreen() );
  }
  
  IEnumerator DelayedDisableStartScreen() {
    yield return new WaitForSeconds( 1.1f );
    guiStart.SetActiveRecursively( false );
  }
  
  public void ScoreScreen() {
    Time.timeScale = 1f; // Player can die in other states besides InGame... therefore we need to ensure timescale at this time
    
    Bird.current.ClearLax();
    
    if( m_currentScreen != null ) {
      m_currentScreen.SetActiveRecursively( false );
    }
    m_currentScreen = guiScore;
    
    Spawner.current.OnStopSpawning();
    
    ScreenFlash.current.Flash( Color.white, 4f, ScoreScreen_MidFlash );
  }
  
  public void ScoreScreen_MidFlash() {
    Spawner.current.ForceReturnAll();
    guiScore.SetActiveRecursively( true );
    Score.current.OnDisplayScoreScreen();
    
    guiLevelUp.SetActiveRecursively( true );
      
    gameState = GameState.ScoreScreen;
  }
  
  /// <summary>
  /// Resume game.
  /// </summary>
  public void Resume() { 
    AudioListener.pause = false;
    Time.timeScale = 1f;
    Screen.sleepTimeout = 0f;
    Spawner.current.OnStartSpawning();
    
    // Enable the in game GUI and disable whatever the current GUI is (we should only be resuming from pause GUI)
    if( m_currentScreen != null ) {
      m_currentScreen.SetActiveRecursively( false );
    }
    guiInGame.SetActiveRecursively( true );
    m_currentScreen = guiInGame;
    
    gameState = GameState.InGame;
  }
  
  /// <summary>
  /// Pause game.
  /// </summary>
  public void Pause() {
    AudioListener.pause = true;
    Screen.sleepTimeout = 30f;
    Spawner.current.OnStopSpawning();
    
    if( m_currentScreen != null ) {
      m_currentScreen.SetActiveRecursively( false );
    }
    guiPause.SetActiveRecursively( true );
    m_currentScreen = guiPause;
    
    // Stop animations ("freeze") while we are paused
    Time.timeScale = 0f;
    
    gameState = GameState.Paused;
  }
  
  /// <summary>
  /// We check to see if we really want to quit. This function attaches to the Quit(); function found in the Pause state
  /// </summary>
  public void QuitCheck() {
    // We want to save whatever game state we are in now so that we can pop back to it if
    // the user decidces to not really quit
    m_lastGameState = gameState;
    
    // Save the screen we are on currently so we can pop back to it if the user decides to not really quit
    if( m_currentScreen != null ) {
      m_currentScreen.SetActiveRecursively( false );
    }
    m_lastGameScreen = m_currentScreen;
    
    // Show Quit Check screen
    guiQuitCheck.SetActiveRecursively( true );
    m_currentScreen = guiQuitCheck;
    
    // when coming from GameState.InGame we need to set this up
    if( gameState == GameState.InGame ) {
      Time.timeScale = 0f;
    }
    
    // Set our new state
    gameState = GameState.QuitCheck;
  }
  
  public void CloseQuitCheck() {
    // If we came from pause state we have Time.timeScale = 0 still from there
    if( m_lastGameState != GameState.Paused ) {
      Time.timeScale = 1f;
    }
    
    gameState = m_lastGameState;
    
    // Disable quit check screen
    if( m_currentScreen != null ) {
      m_currentScreen.SetActiveRecursively( false );
    }
    
    // Enable previous game screen
    m_lastGameScreen.SetActiveRecursively( true );
    
    // Ensure openfeint/OpenFeint is not active when resumed
    CU_Achievements.current.connectingGraphic.gameObject.SetActiveRecursively( false ); 
    
    // ...and the currently active screen should be the last one we were at
    m_currentScreen = m_lastGameScreen;
    
    // Set our game state correctly
    gameState = m_lastGameState;
  }  
  
  /// <summary>
  /// Show me tutorial
  /// </summary>
  public void Tutorial() {
    CU_Ads.current.HideBanner();
    
    Screen.sleepTimeout = 30f;
    
    // Set active screen to be 'tute'
    if( m_currentScreen != null ) {
      m_currentScreen.SetActiveRecursively( false );
    }
    guiTute.SetActiveRecursively( true );
    m_currentScreen = guiTute;
    
    gameState = GameState.TuteScreen;
  }
  
  /// <summary>
  /// Show me the achievements window
  /// </summary>
  public void OpenFeint() {
    Screen.sleepTimeout = 0f;    
    CU_Achievements.current.OpenWindow();
  }
  
  /// <summary>
  /// Show me credits
  /// </summary>
  public void Credits() {
    CU_Ads.current.HideBanner();
    
    Screen.sleepTimeout = 60f;
    
    // Set active screen to be 'credits'
    if( m_currentScreen != null ) {
      m_currentScreen.SetActiveRecursively( false );
    }
    guiCredits.SetActiveRecursively( true );
    m_currentScreen = guiCredits;
    
    gameState = GameState.Credits;
  }
}
