/*
 * Shows floating score numbers from a fixed pool of text objects created in Start, so Start must
 * have run before Display is called. Display walks the pool round-robin, beginning with the slot
 * after the last one used, and takes the first inactive object. It sets that object's text and
 * position and starts a coroutine that fades it and drifts it up and left with the ground. The
 * coroutine deactivates the object once alpha reaches 0.5, which returns it to the pool.
 */
using UnityEngine;
using System.Collections;

public class PointsDisplay : MonoBehaviour {
  public static PointsDisplay current;
  
  public GameObject textObject;
  public int textObjectCount;
  public float textYMoveSpeed;
  
  private GameObject[] m_objects;
  private int m_nextObjNum;
  
  private void Awake() {
    if( current != null ) {
      Debug.Log( "ERROR: MORE THAN 1 POINTSDISPLAY IS ACTIVE IN THIS SCENE!!!" );
    }
    current = this;
  }
  
  private void Start() {
    m_objects = new GameObject[textObjectCount];
    for( int i = 0; i < textObjectCount; i++ ) {
      m_objects[i] = Instantiate( textObject ) as GameObject;
      m_objects[i].active = false;
    }
  }
  
  public void Display( int a_num, Vector3 a_pos ) {
    for( int i = 0; i < m_objects.Length; i++ ) {
      // If every object is still fading, each slot is checked once and the number is dropped; with
      // 3 slots and slot 1 last used, the checks go 2, 0, 1.
      if( m_nextObjNum == m_objects.Length ) m_nextObjNum = 0;
      if( !m_objects[m_nextObjNum].active ) {
        m_objects[m_nextObjNum].active = true;
        tk2dTextMesh txt = m_objects[m_nextObjNum].GetComponent<tk2dTextMesh>();
        
        m_objects[m_nextObjNum].transform.position = a_pos;
        txt.text = a_num.ToString();
        txt.Commit();
        
        StartCoroutine( FadeTextObj_Coroutine( m_objects[m_nextObjNum], txt, a_pos ) );
        m_nextObjNum++;
        
        return;
      }
      m_nextObjNum++;
    }
  }
  
  IEnumerator FadeTextObj_Coroutine( GameObject a_obj, tk2dTextMesh a_txt, Vector3 a_pos ) {
    Vector3 pos = a_pos;
    Color color = a_txt.color;
    color.a = 1f;
    a_txt.color = color;
    a_txt.Commit();

    yield return new WaitForEndOfFrame();

    // Alpha falls by 0.5 per second from 1, so each number is shown for about one second.
    while( a_txt.color.a > 0.5f ) { // semi fade is when we should disable object since they wont be seen anyways
      color.a -= Time.deltaTime * 0.5f;
      a_txt.color = color;
      a_txt.Commit();
      
      pos.y += Time.deltaTime * textYMoveSpeed;
      pos.x -= Spawner.current.groundSpeed * Time.deltaTime; // we want to move it by the ground, coz it looks cool
      a_obj.transform.position = pos;
      
      yield return new WaitForEndOfFrame();
    }
    a_obj.active = false;
  }
}
