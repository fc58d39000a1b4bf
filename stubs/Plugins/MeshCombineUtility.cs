/*
 * Stand-in for Unity's MeshCombineUtility standard-assets script (not the real one): Combine
 * builds one mesh from all instances, each instance's vertices moved by its matrix and its
 * sub-mesh triangles re-indexed after the vertices before it. Triangle strips are not made.
 */
using System.Collections.Generic;
using UnityEngine;

public class MeshCombineUtility
{
	public struct MeshInstance
	{
		public Mesh mesh;
		public int subMeshIndex;
		public Matrix4x4 transform;
	}

	/// <summary>
	/// a_generateStrips is ignored: the result is a plain triangle list.
	/// </summary>
	public static Mesh Combine(MeshInstance[] a_combines, bool a_generateStrips)
	{
		List<Vector3> vertices = new List<Vector3>();
		List<int> triangles = new List<int>();
		foreach (MeshInstance combine in a_combines)
		{
			if (combine.mesh == null)
			{
				continue;
			}
			int offset = vertices.Count;
			foreach (Vector3 vertex in combine.mesh.vertices)
			{
				vertices.Add(combine.transform.MultiplyPoint(vertex));
			}
			foreach (int index in combine.mesh.GetTriangles(combine.subMeshIndex))
			{
				triangles.Add(index + offset);
			}
		}
		Mesh mesh = new Mesh();
		mesh.vertices = vertices.ToArray();
		mesh.triangles = triangles.ToArray();
		return mesh;
	}
}
