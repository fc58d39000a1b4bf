/*
 * Stand-in for the RageSpline plugin (not the real one): keeps a spline's points and its two fill
 * colours; no mesh is built or drawn, so RefreshMesh and GenerateMesh do nothing.
 */
using UnityEngine;

public interface IRageSpline
{
	int GetPointCount();
	Vector3 GetPosition(int a_index);
	void SetPoint(int a_index, Vector3 a_position);
	void RefreshMesh(bool a_refreshFillTriangulation, bool a_refreshEdgeTriangulation, bool a_refreshPhysics);
}

public class RageSpline : MonoBehaviour, IRageSpline
{
	public Vector3[] points = new Vector3[0];
	public Color fillColor1 = Color.white;
	public Color fillColor2 = Color.white;

	public int GetPointCount()
	{
		return points.Length;
	}

	public Vector3 GetPosition(int a_index)
	{
		return points[a_index];
	}

	public void SetPoint(int a_index, Vector3 a_position)
	{
		points[a_index] = a_position;
	}

	public void SetFillColor1(Color a_color)
	{
		fillColor1 = a_color;
	}

	public void SetFillColor2(Color a_color)
	{
		fillColor2 = a_color;
	}

	/// <summary>
	/// Nothing is drawn here, so there is no mesh to rebuild.
	/// </summary>
	public void RefreshMesh(bool a_refreshFillTriangulation, bool a_refreshEdgeTriangulation, bool a_refreshPhysics)
	{
	}

	/// <summary>
	/// Nothing is drawn here, so there is no mesh to generate.
	/// </summary>
	public void GenerateMesh(bool a_refreshPhysics)
	{
	}
}
