using UnityEngine;
using UnityEngine.UI;

public class Mission_Type_Text : MonoBehaviour 
{
    
    /// <summary>
    /// Hides the mission goal text; OnEnable writes it each time it shows.
    /// </summary>
    public void KillText()
    {
        gameObject.SetActive(false);
    }
    
    void OnEnable()
    {
        Text text = GetComponent<Text>();
        if (LevelManager.isKillMission == true)
        {
            // Same formulas as LevelManager.SetupGame: 50 + 2 per mission kills, 60 + 3 per
            // mission seconds.
            text.text = "Kill " + (50 + (LevelManager.missionInt * 2)) +" zombies!";
        }
        else
        {
            text.text = "Survive for " + (60 + (LevelManager.missionInt * 3)) +" seconds!";
        }
    }
}
