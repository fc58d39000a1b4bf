/*
 * Holds the key names used with Unity's PlayerPrefs for a saved pause state, with game-level
 * values under a PauseState_ prefix and per-bubble values under a Bubble_ prefix.
 */
using UnityEngine;

public abstract class PlayerPref {
  /// <summary>
  /// Flag key; the loader treats any nonzero int stored under it as a saved pause state being
  /// present.
  /// </summary>
  public static string hasPauseState = "hasPauseState";
  public static string gameMode = "PauseState_gameMode"; 
  public static string level = "PauseState_level";
  public static string combo = "PauseState_combo";
  public static string timerMin = "PauseState_timerMin";
  public static string timerSec = "PauseState_timerSec";
  public static string bubblesCount = "PauseState_bubblesCount";
  /// <summary>
  /// The fields are static but not readonly, so any code can reassign a key name, and the readers
  /// and writers must then still agree on it.
  /// </summary>
  public static string bubbleParent = "Bubble_parent";
  public static string bubbleType = "Bubble_type";
  public static string bubbleTimeTillNextDirection = "Bubble_timeTillNextDir";
  public static string bubblePosition = "Bubble_position";
  public static string bubbleRotation = "Bubble_rotation";
  public static string bubbleScale = "Bubble_scale";
  public static string bubbleDir = "Bubble_dir";
  public static string bubbleNewDir = "Bubble_newDir";
  public static string bubbleIsBlockWallsActive = "Bubble_isBlockWallsActive";
  public static string bubbleImmuneToLeftBlock = "Bubble_immuneLeft";
  public static string bubbleImmuneToRightBlock = "Bubble_immuneRight";
  public static string bubbleImmuneToTopBlock = "Bubble_immuneTop";
  public static string bubbleImmuneToBottomBlock = "Bubble_immuneBottom";
}
