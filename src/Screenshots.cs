/*
 * Saves a numbered PNG every half second of scaled time under Screenshots/levelName, starting at
 * 0.png, for as long as the coroutine runs.
 */
using UnityEngine;
using System.Collections;

public class Screenshots : MonoBehaviour 
{
    public string levelName;
	// Use this for initialization
	void Start () 
    {
        StartCoroutine("TakeShots");
	}
    
    public IEnumerator TakeShots()
    {
        int i = 0;
        while(true)
        {
            Application.CaptureScreenshot("Screenshots/" + levelName + "/" +  i + ".png");
            i++;
            yield return new WaitForSeconds(.5f);
        }
    }
}
