using UnityEngine;

public class AudioTrigger : MonoBehaviour {

	public  AudioTrigger () {}

	/// <summary>
	/// Fires for any collider entering the trigger; non-enemies have no EnemyBehavior and are
	/// ignored.
	/// </summary>
	void OnTriggerEnter(Collider enemy) {
		
		
		//gets the enemy behavior script
		EnemyBehavior enemyScript = enemy.gameObject.GetComponent<EnemyBehavior>();
		
		//if the object is an enemy
		if(enemyScript != null && !enemyScript.isDead()) {
			//alert it that something is close and tell it to make a sound
			enemyScript.isClose();
		}
	}
}
