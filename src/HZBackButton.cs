using UnityEngine;

public class HZBackButton : MonoBehaviour {

	// Update is called once per frame
	void Update () {
        // Heyzap gets the back button first while an ad is showing.
        if (HeyzapAds.onBackPressed())
        {
            return;
        }
    }
}
