/*
 * Passes head hits to the parent EnemyBehavior at 2.5 times the power, and reports its death
 * state.
 */
using UnityEngine;

public class HeadBehavior : MonoBehaviour {
    const float HeadshotMultiplier = 2.5f;

    public EnemyBehavior zombieParent;

    public void Headshot(float power)
    {
        zombieParent.gotShot(power * HeadshotMultiplier);
        
    }
    public bool isDead()
    {
        return zombieParent.isDead();
    }


}
