/*
 * Deactivates this effect's GameObject when EndAnimation is called.
 */
using UnityEngine;

public class Dirt_Kick : MonoBehaviour {

	public  Dirt_Kick () {}

	public void EndAnimation() {
		transform.gameObject.SetActive(false);
	}
}
