/*
 * Drives a menu screen that loads saved stats, shows kills, headshots and last level, and sets six
 * weapon toggles from AmmoManager's ownership flags. The setters write each toggle's value back to
 * those flags. The three mission methods save ammo state, put the mission type and number into
 * LevelManager's static fields, then load a scene by build index. Escape quits.
 */
using UnityEngine;
using UnityEngine.UI;

public class CalibrateAccel : MonoBehaviour {
    public InputField missionNumberField;
    public Text totalKillsText;
    public Text totalHeadshotsText;
    public Text lastLevelCompletedText;
    public Toggle ak47Toggle;
    public Toggle mac11Toggle;
    public Toggle type95Toggle;
    public Toggle mp5Toggle;
    public Toggle sawToggle;
    public Toggle p90Toggle;

    // Use this for initialization
    void Start () {
        // Load runs before any label is filled so the texts show what it restored.
        StatManager.stat_manager.Load();
        totalKillsText.text = "Total Kills: " + StatManager.stat_manager.totalKills;
        totalHeadshotsText.text = "Total Headshots: " + StatManager.stat_manager.totalHeadshots;
        lastLevelCompletedText.text = "Last Level: " + StatManager.stat_manager.lastLevelCompleted;
        ak47Toggle.isOn = AmmoManager.ammo_manager.hasAk47;
        mac11Toggle.isOn = AmmoManager.ammo_manager.hasMac11;
        type95Toggle.isOn = AmmoManager.ammo_manager.hasType95;
        mp5Toggle.isOn = AmmoManager.ammo_manager.hasMp5;
        sawToggle.isOn = AmmoManager.ammo_manager.hasSaw;
        p90Toggle.isOn = AmmoManager.ammo_manager.hasP90;
    }

    /// <summary>
    /// These setters only change in-memory flags; they are persisted when a mission method calls
    /// Save.
    /// </summary>
    public void setHasAk47(bool hasWeapon)
    {
        AmmoManager.ammo_manager.hasAk47 = hasWeapon;
    }
    public void setHasMac11(bool hasWeapon)
    {
        AmmoManager.ammo_manager.hasMac11 = hasWeapon;
    }
    public void setHasType95(bool hasWeapon)
    {
        AmmoManager.ammo_manager.hasType95 = hasWeapon;
    }
    public void setHasMp5(bool hasWeapon)
    {
        AmmoManager.ammo_manager.hasMp5 = hasWeapon;
    }
    public void setHasSaw(bool hasWeapon)
    {
        AmmoManager.ammo_manager.hasSaw = hasWeapon;
    }
    public void setHasP90(bool hasWeapon)
    {
        AmmoManager.ammo_manager.hasP90 = hasWeapon;
    }
	
	// Update is called once per frame
	void Update () {
        // On Android the back button reports as Escape, so it quits too.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
	}

    public void City(bool isKill)
    {
        // Saving first keeps the toggle changes from this screen before the scene changes.
        AmmoManager.ammo_manager.Save();
        LevelManager.isKillMission = isKill;
        // LevelManager's statics are set before the load and survive it, so the new scene can read
        // them.
        SetMissionNumber();
        // Build-settings scene index; must match the build order (City 3, Woods 2, Office 5).
        Application.LoadLevel(3);
    }

    public void Woods(bool isKill)
    {
        AmmoManager.ammo_manager.Save();
        LevelManager.isKillMission = isKill;
        SetMissionNumber();
        Application.LoadLevel(2);
    }

    public void Office(bool isKill)
    {
        AmmoManager.ammo_manager.Save();
        LevelManager.isKillMission = isKill;
        SetMissionNumber();
        Application.LoadLevel(5);
    }

    public void SetMissionNumber()
    {
        // Empty or non-numeric text keeps the current mission number.
        int num;
        // TryParse accepts surrounding whitespace, so " 7" sets missionInt to 7.
        if (int.TryParse(this.missionNumberField.text, out num))
            LevelManager.missionInt = num;
    }
}
