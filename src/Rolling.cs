/*
 * Each physics step, an active prop is pushed down and spun about z, reading the Prop component
 * fetched in Start.
 */
using UnityEngine;

public class Rolling : MonoBehaviour {
	// one the object is in rolling state this speed is applied
	public float moveForce;
	// Higher = faster "sinking" on ground
	public float gravity;
	// reference to prop
	public Prop prop;
	
	void Start () {
		prop = GetComponent(typeof(Prop)) as Prop;
	}
	
	void FixedUpdate () {
		if (prop.activeProp) {
			rigidbody.AddForce(gravity * Vector3.down * Time.fixedDeltaTime, ForceMode.Force);
			// Spin torque shrinks as horizontal speed grows, and the added 0.1 keeps the divisor
			// above zero when the prop is at rest.
			rigidbody.AddTorque(new Vector3(0, 0, (moveForce * Time.fixedDeltaTime) / (Mathf.Abs (rigidbody.velocity.x) + 0.1f)), ForceMode.Force);
		}
	}
	
	void Update () {
		
	}
}
