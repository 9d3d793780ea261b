/*
 * Drives the menu scene by showing one panel at a time, based on the static menu_state string.
 * That string persists across scene loads, so LevelManager can ask for the level list on return.
 * Start locks level buttons beyond the saved progress and shows item counts from AmmoManager.
 * StartGame records the mission number, picks one of four scenes and a kill or survival mission at
 * random, saves ammo, and loads the scene.
 */
using UnityEngine;
using UnityEngine.UI;


public class MenuManager : MonoBehaviour 
{
	/// <summary>
	/// Handled values are "main", "store", "levels" and "guns"; any other value leaves the panels
	/// unchanged and is only logged.
	/// </summary>
	public static string menu_state;

	public GameObject menuPanel;
	public GameObject storePanel;
    public GameObject gunsPanel;
    public GameObject levelsPanel;
	
	public Text healthpacksText;
	public Text grenadesText;
	
	public GameObject MoneyDialog;
	public GameObject TapjoyDialog;
	
	public Sprite padlock;
	public Sprite unlocked;
	
	public Button[] levelBtns;
	
	public GameObject loadingPanel;

	void Start ()
	{
		// A mission scene can be left while paused (scale 0) or in slow motion (0.25), so normal
		// time is restored here.
		Time.timeScale = 1;
		
		// Keeps a "levels" request from LevelManager.returnToMenu; any other value, including null
		// on first launch, falls back to the main panel.
		if (menu_state != "levels")
		{
			menu_state = "main";
		}
		
		TapjoyDialog.SetActive(false);
		loadingPanel.SetActive(false);
		
        UpdateMenu();
		
		healthpacksText.text = AmmoManager.ammo_manager.GetHealthpacks().ToString();
		grenadesText.text = AmmoManager.ammo_manager.GetGrenades().ToString();
        
        Debug.Log(StatManager.stat_manager.lastLevelCompleted);
        
        setupButtons();
        
       
	}
    
    /// <summary>
    /// Button i is unlocked when i &lt;= lastLevelCompleted. For example, a value of 2 unlocks
    /// buttons 0, 1 and 2; the rest get the padlock and cannot be pressed.
    /// </summary>
    private void setupButtons()
    {
        for (int i=0; i<levelBtns.Length; i++)
        {
            if (i<= StatManager.stat_manager.lastLevelCompleted)
            {
                levelBtns[i].image.sprite = unlocked;
                levelBtns[i].interactable = true;
            }
            else
            {
                levelBtns[i].image.sprite = padlock;
                levelBtns[i].interactable = false;
            }
        }
    }
    
    /// <summary>
    /// Each known state turns on exactly one of the four panels and always hides MoneyDialog.
    /// </summary>
    private void UpdateMenu()
    {
        switch(menu_state)
        {
            case "main":
                storePanel.SetActive(false);
                levelsPanel.SetActive(false);
                menuPanel.SetActive(true);
                gunsPanel.SetActive(false);
                MoneyDialog.SetActive(false);
                break;
            
            case "store":
                storePanel.SetActive(true);
                levelsPanel.SetActive(false);
                menuPanel.SetActive(false);
                gunsPanel.SetActive(false);
                MoneyDialog.SetActive(false);
                break;
            
            case "levels":
                storePanel.SetActive(false);
                levelsPanel.SetActive(true);
                menuPanel.SetActive(false);
                gunsPanel.SetActive(false);
                MoneyDialog.SetActive(false);
                break;
            
            case "guns":
                storePanel.SetActive(false);
                levelsPanel.SetActive(false);
                menuPanel.SetActive(false);
                gunsPanel.SetActive(true);
                MoneyDialog.SetActive(false);
                break;
            
            default:
                Debug.Log(menu_state);
                break;
        }
    }
    
    public void Play()
    {
        menu_state = "levels";
        UpdateMenu();
    }
    
    public void Store()
    {
        menu_state = "store";
        UpdateMenu();
    }
    
    public void Guns()
    {
        menu_state = "guns";
        UpdateMenu();
    }
    
    /// <summary>
    /// Escape in Update also lands here, so pressing it on the main panel quits the application.
    /// </summary>
    public void Back()
    {
        if (menu_state == "main")
        {
            Application.Quit();
        }
        else
        {
            menu_state = "main";
            UpdateMenu();
        }
    }

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Back();
		}
	}
	
	public void BuyHealthPack()
	{
		AmmoManager.ammo_manager.BuyHealthpacks(1);
		healthpacksText.text = AmmoManager.ammo_manager.GetHealthpacks().ToString();
	}
    
    /// <summary>
    /// The level argument becomes LevelManager.missionInt. levelID 0–3 picks the scene. isKill runs
    /// 0–19, and values 0–9 (half the range) clear randomMission, which is passed on as the
    /// kill-mission flag. Example: levelID 2 and isKill 14 load Office, scene 5, as a kill mission.
    /// </summary>
    public void StartGame (int level)
    {
        LevelManager.missionInt = level;
        int levelID = Random.Range(0, 4);
        int isKill = Random.Range(0, 20);
        bool randomMission = true;
        if (isKill < 10)
        {
            randomMission = false;
        }
        switch (levelID){
            case 0:
                City(randomMission);
                break;
            case 1:
                Woods(randomMission);
                break;
            case 2:
                Office(randomMission);
                break;
            case 3:
                Hangar(randomMission);
                break; 
        }
    }
    
    
    /// <summary>
    /// The four loaders differ only in scene index (City 3, Woods 2, Office 5, Hangar 6). Each
    /// saves ammo and sets the mission type before loading, so LevelManager sees it in Awake.
    /// </summary>
    private void City(bool isKill)
    {
        loadingPanel.SetActive(true);
		AmmoManager.ammo_manager.Save();
        LevelManager.isKillMission = isKill;
        Application.LoadLevel(3);
    }
    
    private void Woods(bool isKill)
    {
        loadingPanel.SetActive(true);
		AmmoManager.ammo_manager.Save();
        LevelManager.isKillMission = isKill;
        Application.LoadLevel(2);
    }
    
    private void Office(bool isKill)
    {
        loadingPanel.SetActive(true);
		AmmoManager.ammo_manager.Save();
        LevelManager.isKillMission = isKill;
        Application.LoadLevel(5);
    }
    
    private void Hangar(bool isKill)
    {
        loadingPanel.SetActive(true);
		AmmoManager.ammo_manager.Save();
        LevelManager.isKillMission = isKill;
        Application.LoadLevel(6);
    }
    
    
}
