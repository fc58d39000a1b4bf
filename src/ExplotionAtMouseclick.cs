/*
 * On each left click, every rigidbody listed at startup is pushed away from the clicked point,
 * read as a world position in front of the main camera.
 */
using UnityEngine;

public class ExplotionAtMouseclick : MonoBehaviour {
	
	private Rigidbody[] rigidbodies; // all objects that this shit can affect
	public float force; // force to affect objects
	public float radius; // how for from explotion will object be stop bitch
	
	void Start () {
		// The list is taken once, so rigidbodies created later are never pushed.
		rigidbodies = FindObjectsOfType(typeof(Rigidbody)) as Rigidbody[];
	}
	
	void Update () {
		if (Input.GetMouseButtonDown(0)){
			// Specify the mouse tap position
			Vector3 mousePos = Input.mousePosition;
			// ScreenToWorldPoint needs a depth. A z of 1 puts the origin one unit from the camera.
			mousePos.z = 1;
			
			Vector3 explosionOrigin = Camera.main.ScreenToWorldPoint (mousePos);
			
			// Run throw all bodies
			foreach (Rigidbody body in rigidbodies) {
				// incredible function that implements explotion
				body.AddExplosionForce(force, explosionOrigin, radius);
			}
		}
	}
}
