/*
 * A MonoBehaviour that checks PlayerPrefs for a saved pause state, counting any nonzero
 * hasPauseState int as present.
 */
using UnityEngine;

public class PlayerPrefLoader : MonoBehaviour {  
  void Start() {
    
  }
  
  void CheckForPauseState() {
    if( PlayerPrefs.GetInt( PlayerPref.hasPauseState ) != 0 ) {
    }    
  }
  
	void RestoreBubbles( int a_count ) {
	}
  
  void RestoreBubble( GameObject a_bubble ) {
  }
}
