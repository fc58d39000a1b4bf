/*
 * Scrolls the texture of this object's material along x by scrollSpeed every second; the scrolling
 * ground. Spawner and Bird read scrollSpeed to move things with the ground.
 */
using UnityEngine;

public class ScrollUv_X : MonoBehaviour
{
	public float scrollSpeed;
	
	void Update()
	{
		Vector2 offset = renderer.material.mainTextureOffset;
		offset.x += scrollSpeed * Time.deltaTime;
		renderer.material.mainTextureOffset = offset;
	}
}
