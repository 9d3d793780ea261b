/*
 * EndAnimation deactivates this object; whoever calls it decides when the splatter disappears.
 */
using UnityEngine;

public class Splatter : MonoBehaviour 
{
	public void EndAnimation()
	{
		transform.gameObject.SetActive(false);
	}
	
}
