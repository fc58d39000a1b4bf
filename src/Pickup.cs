/*
 * Places each spawned pickup at a random height between minYPos and maxYPos, keeping its x and z.
 */
using UnityEngine;

public class Pickup : SpawnAble {
  public float minYPos = -0.5f;
  public float maxYPos = 0.8f;
  
  public override void OnSpawn() {
    base.OnSpawn();
    Vector3 pos = transform.position;    
    pos.y = minYPos + Random.value * (maxYPos - minYPos);
    transform.position = pos;
  }
}
