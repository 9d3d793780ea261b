// Replacement for the LOD package's switcher: the level of detail by the distance to the main camera.
using UnityEngine;

public class LODSwitcher : MonoBehaviour
{
	/// <summary>Distances at which the next, coarser level begins.</summary>
	public float[] lodDistances = { 10, 20, 30 };

	/// <summary>How many of the steps lie between the object and Camera.main.</summary>
	public int GetLODLevel()
	{
		float distance = Vector3.Distance(transform.position, Camera.main.transform.position);
		int level = 0;
		foreach (float step in lodDistances) if (distance > step) level++;
		return level;
	}
}
