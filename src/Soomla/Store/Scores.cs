/*
 * Shows the mission result. Start reads LevelManager's static totals, works out accuracy and a
 * cash reward, and grants the reward through StoreInventory. It then saves progress and lifetime
 * totals through StatManager and shows the continue button 1.5 seconds later. Update animates the
 * accuracy slider toward the final value.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Soomla.Store 
{
    public class Scores : MonoBehaviour 
    {
        private int fired, landed, heads, kills;
        private int accuracyBonus, headshotBonus, reward;
        private float accuracy;
        
        private float accuracySliderValue;
        
        public Text accuracyText;
        public Text headshotsText;
        public Text killsText;
        
        public Text headshotBonusText;
        public Text accuracyBonusText;
        public Text totalRewardText;
        
        public Slider accuracySlider;
        
        public Text statusText;
        public GameObject continueBtn;
        
        void Awake()
        {
            // Restores normal time before Start, so the slider and the delayed button do not run
            // at a scale left over from the mission.
            Time.timeScale = 1;
        }
        
        void Start () 
        {
            if (!StatManager.stat_manager.hideAds)
            {
                if (HZInterstitialAd.isAvailable("gameover"))
                HZInterstitialAd.show("gameover"); 
            }
            if (LevelManager.wonMission == true)
            {
                statusText.text = "Mission Complete";
            }
            else
            {
                statusText.text = "Mission Failed!";
            }
            //initialize vars
            fired = LevelManager.shotsFired;
            landed = LevelManager.shotsLanded;
            heads = LevelManager.headshots;
            kills = LevelManager.killTotal;
            //calc
            if (fired > 0)
            {
                accuracy = (float)landed / fired;
            }
            else 
            {
                accuracy = 0;
            }
            accuracyBonus = Mathf.FloorToInt(100f * accuracy);
            headshotBonus = 5 * heads;
            // Example: mission 3 with 40 of 50 shots landed and 2 headshots gives accuracyBonus
            // 80, headshotBonus 10, and reward 500 + 150 + 10 + 80 = 740.
            reward = 500 + (50 * LevelManager.missionInt) + headshotBonus + accuracyBonus;
            // A replayed or failed mission pays a tenth, using integer division: 8, 1 and 74 in
            // the example above. This must run before SaveTotals, which may raise
            // lastLevelCompleted to this mission.
            if (LevelManager.missionInt <= StatManager.stat_manager.lastLevelCompleted || !LevelManager.wonMission)
            {
                accuracyBonus = accuracyBonus/10;
                headshotBonus = headshotBonus/10;
                reward = reward/10;
            }
            //set text after calc
            accuracyText.text = (accuracy * 100f).ToString("00") + "% accuracy";
            headshotsText.text = heads.ToString() + " headshots";
            killsText.text = kills.ToString() + " kills";
            
            accuracyBonusText.text = accuracyBonus.ToString() + " X";
            headshotBonusText.text = headshotBonus.ToString() + " X";
            totalRewardText.text = reward.ToString() + " X";
            
            StoreInventory.GiveItem("cash_id", reward);
            
            SaveTotals();
            Invoke("ActivateContinue", 1.5f);
        }
        
		public void Menu()
		{
			Application.LoadLevel(1);
		}

        void Update()
        {
            // Moves 0.01 per frame, so reaching an accuracy of 0.8 takes 80 frames.
            accuracySliderValue = Mathf.MoveTowards(accuracySliderValue, accuracy, .01f);
            accuracySlider.value = accuracySliderValue;
        }
        
        /// <summary>
        /// Progress only rises after winning a mission beyond the saved one; kill and headshot
        /// totals are added every run, won or lost.
        /// </summary>
        private void SaveTotals()
        {
            if (LevelManager.missionInt > StatManager.stat_manager.lastLevelCompleted && LevelManager.wonMission)
            {
                StatManager.stat_manager.lastLevelCompleted = LevelManager.missionInt;
            }
            StatManager.stat_manager.totalKills += LevelManager.killTotal;
            StatManager.stat_manager.totalHeadshots += LevelManager.headshots;
            StatManager.stat_manager.Save();
        }
        
        private void ActivateContinue()
        {
            continueBtn.SetActive(true);
        }
    }
}
