/*
 * Every frame, each point of the RageSpline on this object is moved to a random offset within
 * shakeSize from where it was at Awake, and then the mesh is rebuilt.
 */
using UnityEngine;

public class Shake : MonoBehaviour {
	
	private IRageSpline rageSpline; // RageSpline object must have IRageSpline component and be on same GameObject
	public Vector2 shakeSize;
	private Vector3[] m_restPoints;
	
	void Awake () {
		rageSpline = GetComponent(typeof(RageSpline)) as IRageSpline;
		m_restPoints = new Vector3[rageSpline.GetPointCount()];
		for (int i=0;i<m_restPoints.Length;i++)
		{
			m_restPoints[i] = rageSpline.GetPosition(i);
		}
	}
	
	void Update () {
		for (int i=0;i<rageSpline.GetPointCount();i++)
		{
			Vector3 tempPoint = m_restPoints[i];
			// Offsets are centred on zero, so shakeSize (0.2, 0.1) gives x within ±0.1 and y
			// within ±0.05. Each offset adds to the point's position at Awake.
			Vector3 shakePoint = new Vector3(Random.Range(-0.5f*shakeSize.x, 0.5f*shakeSize.x), Random.Range(-0.5f*shakeSize.y,0.5f*shakeSize.y), 0);
			rageSpline.SetPoint(i, tempPoint+shakePoint);
		}
		rageSpline.RefreshMesh(true, true /*optimize spline smoothness*/, false);
	}
}
