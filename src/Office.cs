/*
 * At start, merges the meshes of this object and its children into one new mesh on its own
 * MeshFilter. Each part's transform is baked in as its world matrix, and every source object is
 * deactivated.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]

public class Office : MonoBehaviour 
{

    // Use this for initialization
    void Start () 
    {
	     	MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();
	    	CombineInstance[] combine = new CombineInstance[meshFilters.Length];
        
	    	for (int i = 0; i < meshFilters.Length; i++)
	    	{
	    		combine[i].mesh = meshFilters[i].sharedMesh;
	    		combine[i].transform = meshFilters[i].transform.localToWorldMatrix;
	    		meshFilters[i].gameObject.SetActive(false);
	    	}
        
	    	transform.GetComponent<MeshFilter>().mesh = new Mesh();
	    	transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine);
	    	// GetComponentsInChildren includes this object's own MeshFilter, so the loop
	    	// deactivated this object too; this turns it back on.
	    	transform.gameObject.SetActive(true);  
	}
}
