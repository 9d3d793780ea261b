/*
 * Gives a cash reward once per day, stepping through five reward levels on consecutive days and
 * starting over after a missed day. On Start, CheckDate compares today with the date saved in
 * PlayerPrefs. The saved index then selects both the highlighted image in rewardItems and the
 * amount from rewards, which is added to the item with id cash_id.
 */
using UnityEngine;
using System;

namespace Soomla.Store {
public class DailyReward : MonoBehaviour {

    private const string PREVIOUS_REWARD_DATE = "previous_reward_date";
    private const string PREVIOUS_REWARD_INT = "previous_reward_int";
    private int rewardInt;

    public Color highlightColor;
    public GameObject rewardPanel;
    public UnityEngine.UI.Image[] rewardItems;
    public int[] rewards;
	
    void Start() {
        CheckDate();
    }

    public void CheckDate() {
        //retrieve saved date from the last reward
        DateTime previousDateReward;
        try{
            // If the saved value cannot be parsed as a date, the cycle restarts at index 0 with
            // today's date.
            previousDateReward = Convert.ToDateTime(PlayerPrefs.GetString(PREVIOUS_REWARD_DATE));
        } catch(FormatException ex) {
            Debug.Log(ex.Message);
            ResetReward(DateTime.Now.Date);
            return;
        }

        // If the saved date is day D, visiting again on D hides the panel, and visiting on D+1
        // advances the index. Any other day, whether a gap of two or more days or an earlier
        // clock, resets the cycle.
        DateTime nextDayReward = previousDateReward.Add(new TimeSpan(1, 0,0,0));
        DateTime today = DateTime.Now.Date;

        //evaluate the dates with the last one received (user can't access the reward twice on the same day) 
        if(today.Equals(previousDateReward)) {
            rewardPanel.SetActive(false);
        }
        else if(today.Equals(nextDayReward)) {
            GiveDailyReward(today);
        } else {
            ResetReward(today);
        }
    }

    public void GiveDailyReward(DateTime today) {
        PlayerPrefs.SetString(PREVIOUS_REWARD_DATE, today.ToString());
        
        //mimic a rotation here...
        if(PlayerPrefs.GetInt(PREVIOUS_REWARD_INT) == 4) {
           PlayerPrefs.SetInt(PREVIOUS_REWARD_INT, 0); 
        } else {
            PlayerPrefs.SetInt(PREVIOUS_REWARD_INT, PlayerPrefs.GetInt(PREVIOUS_REWARD_INT) + 1 );
        }
        RewardPlayer();
    }

    public void ResetReward(DateTime today) {
        PlayerPrefs.SetString(PREVIOUS_REWARD_DATE, today.ToString());
        PlayerPrefs.SetInt(PREVIOUS_REWARD_INT, 0);

        RewardPlayer();
    }

    public void RewardPlayer() {
        rewardPanel.SetActive(true);
        
        // The index read here is the one just written by GiveDailyReward or ResetReward, so the
        // highlighted image and the granted amount always match.
        rewardItems[PlayerPrefs.GetInt(PREVIOUS_REWARD_INT)].GetComponent<UnityEngine.UI.Image>().color = highlightColor;

        StoreInventory.GiveItem("cash_id", rewards[PlayerPrefs.GetInt(PREVIOUS_REWARD_INT)]);
    }
}

}
