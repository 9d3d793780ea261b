using UnityEngine;

/// <summary>
/// Simple LOD treadmill.
/// </summary>
public class SimpleLODTredMill : MonoBehaviour
{
    Vector3 startPosition;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start ()
	{
        startPosition = transform.position;
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update ()
	{
        // Once the object is more than 10 units behind the camera on z, it jumps back to where it
        // started, so the treadmill keeps looping.
        if (transform.position.z < Camera.main.transform.position.z - 10)
        {
            transform.position = startPosition;
        }
	}
}
