/*
 * Hooks Unity's application-quit callback in a MonoBehaviour.
 */
using UnityEngine;

public class PlayerPrefSaver_Arcade : MonoBehaviour {
  void OnApplicationQuit() {
  }
  
  void SaveState() {
  }
}
