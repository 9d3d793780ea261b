using UnityEngine;

public class Zombie_Textures : MonoBehaviour {
	public Texture[] skins;
	public int skinsSize = 0;
	
	private int randNumber(){
		// The upper bound is exclusive, so skinsSize must not exceed skins.Length.
		return Random.Range(0,skinsSize);
	}
	
	
	// Applies a random skin to this zombie
	public void setTexture(){
		renderer.material.mainTexture = skins[randNumber()];
	}
}
