using UnityEngine;
using System.Collections.Generic;

 [AddComponentMenu("Mesh/Combine Children")]
 public class CombineChildren : MonoBehaviour {

	void Start () {
        // Combined vertices are expressed in this object's local space so the new children sit
        // under it with identity transforms.
        Matrix4x4 myTransform = transform.worldToLocalMatrix;
        Dictionary<Material, List<CombineInstance>> combines = new Dictionary<Material, List<CombineInstance>>();
        //prepare all the different materials found in all the submeshes of the children
        MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer meshRenderer in meshRenderers)
        {
            Material[] materials = meshRenderer.sharedMaterials;
            foreach (Material material in materials)
            {
                // One bucket per distinct shared material; null material slots are skipped.
                if (material != null && !combines.ContainsKey(material))
                    combines.Add(material, new List<CombineInstance>());
            }
        }
	        // Get a list of all meshfilter objects in the children
	        MeshFilter[] filters = GetComponentsInChildren<MeshFilter>();
        foreach (MeshFilter filter in filters)
        {
            if (filter.sharedMesh == null || filter.renderer == null || filter.renderer.sharedMaterial == null)
                continue;
	
	            CombineInstance ci = new CombineInstance();
            ci.mesh = filter.sharedMesh;
            ci.transform = myTransform * filter.transform.localToWorldMatrix;
            // Only the first shared material is used, so other submeshes are folded into that
            // bucket; filters without a renderer or first material were skipped above.
            combines[filter.renderer.sharedMaterial].Add(ci);
	
	            // Disable the child mesh render to "combine" the child meshes into a single rendered mesh
	            filter.renderer.enabled = false;
	        }
       foreach (Material m in combines.Keys) 
       {
            var go = new GameObject("Combined mesh");
            go.transform.parent = transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
			go.AddComponent<MeshFilter>();
            // Merging submeshes into one requires a single material per combined mesh, hence one
            // object per material.
            go.GetComponent<MeshFilter>().mesh.CombineMeshes(combines[m].ToArray(), true, true);
			MeshRenderer meshRenderer = go.AddComponent<MeshRenderer>();
            meshRenderer.material = m;
        }
	}
}
