/*
 * On start, merges the meshes of all enabled child renderers into one mesh per material and
 * disables the original renderers. Each child mesh is moved into this object's local space by
 * multiplying its local-to-world matrix by this object's world-to-local matrix. A hashtable groups
 * the instances by shared material. With one material, the combined mesh goes on this object;
 * otherwise each material gets its own child named "Combined mesh".
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Mesh/Combine Children")]
public class CombineChildren : MonoBehaviour {
	
	public bool generateTriangleStrips = true;
	
	void Start () 
	{
		MeshFilter[] filters = GetComponentsInChildren<MeshFilter>();
		Matrix4x4 myTransform = transform.worldToLocalMatrix;
		
		Hashtable materialToMesh = new Hashtable();
		
        for (int i=0;i<filters.Length;i++) {
        	MeshFilter filter = filters[i];
        	Renderer curRenderer = filters[i].renderer;
			MeshCombineUtility.MeshInstance instance = new MeshCombineUtility.MeshInstance ();
			instance.mesh = filter.sharedMesh;
			if (curRenderer != null && curRenderer.enabled && instance.mesh != null) 
			{
				instance.transform = myTransform * filter.transform.localToWorldMatrix;	
				
				Material[] materials = curRenderer.sharedMaterials;
				for (int m=0;m< materials.Length;m++) {
					// Materials beyond the mesh's submesh count reuse its last submesh. For
					// example, with 2 submeshes and 3 materials, m = 2 maps to submesh 1.
					instance.subMeshIndex = System.Math.Min(m, instance.mesh.subMeshCount - 1);
		
					ArrayList objects = (ArrayList)materialToMesh[materials[m]];
					if (objects != null) {
						objects.Add(instance);
					}
					else {
						objects = new ArrayList ();
						objects.Add(instance);
						materialToMesh.Add (materials[m], objects);
					}
				}
			
				// Only combined renderers are disabled. Children without a mesh or with a disabled
				// renderer are left as they were.
				curRenderer.enabled = false;
			}
		}		
        
        foreach (DictionaryEntry de in materialToMesh) {
        	ArrayList elements = (ArrayList)de.Value;
        	MeshCombineUtility.MeshInstance[] instances = (MeshCombineUtility.MeshInstance[])elements.ToArray(typeof(MeshCombineUtility.MeshInstance));
        	
        	if (materialToMesh.Count == 1)
        	{
        		if (GetComponent(typeof(MeshFilter)) == null)
        			gameObject.AddComponent(typeof(MeshFilter));
        		if (!GetComponent("MeshRenderer"))
        			gameObject.AddComponent("MeshRenderer");

        		MeshFilter filter = (MeshFilter)GetComponent (typeof(MeshFilter));
        		filter.mesh = MeshCombineUtility.Combine (instances, generateTriangleStrips);
				renderer.material = (Material)de.Key;
				renderer.enabled = true;
			}
			else
			{
				GameObject go = new GameObject("Combined mesh");
				go.transform.parent = transform;
				go.transform.localScale = Vector3.one;
				go.transform.localRotation = Quaternion.identity;
				go.transform.localPosition = Vector3.zero;				
        		go.AddComponent(typeof(MeshFilter));
        		go.AddComponent("MeshRenderer");
				go.renderer.material = (Material)de.Key;
        		MeshFilter filter = (MeshFilter)go.GetComponent (typeof(MeshFilter));
        		filter.mesh = MeshCombineUtility.Combine (instances, generateTriangleStrips);
        	}
        }
    }
}
