/*
 * Plays the attached sound on ExplosionSound and deactivates the object on EndExplosion.
 */
using UnityEngine;

public class Grenade : MonoBehaviour {

	public  Grenade () {}

	public void ExplosionSound() {
		audio.Play();
	}
	
	public void EndExplosion() {
		transform.gameObject.SetActive(false);
	}
}
