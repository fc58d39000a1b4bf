/*
 * At start, the rigidbody gets a random planar velocity and z spin. Each range is centred on zero,
 * so the default 10 gives -5 to 5 per axis.
 */
using UnityEngine;

public class Drifter : MonoBehaviour {
	// constant initial velocity
	public float initVelocityRange = 10.0f;
	// constant angular velocity
	public float initAngularVelocityRange = 5.0f;
	
	void Start () {
		rigidbody.velocity = new Vector3(Random.Range(-initVelocityRange*0.5f, initVelocityRange*0.5f), Random.Range(-initVelocityRange*0.5f, initVelocityRange*0.5f), 0.0f);
		rigidbody.angularVelocity = new Vector3(0.0f, 0.0f, Random.Range(-initAngularVelocityRange*0.5f, initAngularVelocityRange*0.5f));
	}
	
	void Update () {
		
	}
}
