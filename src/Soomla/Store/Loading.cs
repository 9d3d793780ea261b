/*
 * Start-up scene. Start initializes the store with ZombieAssets, and starts the interstitial ad
 * SDK and fetches a "load" ad unless the saved hideAds flag is set. On Android it also connects
 * the offer service with logging enabled. Scene 1 loads three seconds later. The display listener
 * shows an ad when the SDK reports one available, choosing the tag by the current scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store 
{

    
	public class Loading : MonoBehaviour {
		
		
		
		private static readonly string ENABLE_LOGGING_ANDROID  = "enable_logging";
		private static HZInterstitialAd.AdDisplayListener ad;
		
		
		private void Start() 
		{
			SoomlaStore.Initialize(new ZombieAssets());
			
			// Reads hideAds from StatManager, so the StatManager instance must already exist and
			// have loaded its file.
			if (!StatManager.stat_manager.hideAds)
			{
				HeyzapAds.start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_DISABLE_AUTOMATIC_FETCHING);
				HZInterstitialAd.setDisplayListener(listener);
				// fetch requests an ad from the advertising network. you can later show the ad with HZInterstitialAd.show().
				HZInterstitialAd.fetch("load");	
			}
			
			
			
			
			if (Application.platform == RuntimePlatform.Android)
				AndroidJNI.AttachCurrentThread();
			
			Dictionary<string, object> tapParams = new Dictionary<string, object>();
			if (Application.platform == RuntimePlatform.Android)
			{
				tapParams.Add(ENABLE_LOGGING_ANDROID, true);
				TapjoyPlugin.RequestTapjoyConnect("YOUR_TAPJOY_APP_ID",
				                                  "YOUR_TAPJOY_SECRET_KEY", tapParams);
			}
			
			
			// Invoke uses scaled time, so this waits 3 seconds at time scale 1.
			Invoke("LoadGame", 3);
		}
        /// <summary>
        /// Shows the "load" ad in scenes 0 or 1, or the "gameover" ad (fetched by LevelManager) in
        /// scenes 1 or 4; in scene 1 "load" is tried first.
        /// </summary>
        private HZInterstitialAd.AdDisplayListener listener = (adState, adTag) => 
        {
            if (!StatManager.stat_manager.hideAds && adState.Equals("available")) 
            {
                if (HZInterstitialAd.isAvailable("load") && (Application.loadedLevel == 1 || Application.loadedLevel == 0))
                    HZInterstitialAd.show("load");
                else if (HZInterstitialAd.isAvailable("gameover") && (Application.loadedLevel == 1 || Application.loadedLevel == 4))
                    HZInterstitialAd.show("gameover");
            }
		};
		
		private void LoadGame()
		{
				Application.LoadLevel(1);
		}
		
	}
}
