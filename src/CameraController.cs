/*
 * Lets other code stop this object's legacy Animation component.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

	public  CameraController () {}

	public void StopAnimation() {
		animation.Stop();
	}
}
