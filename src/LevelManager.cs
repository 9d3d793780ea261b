/*
 * Runs one mission scene. Awake sets the survival time or kill goal from the static mission
 * number. Start resets the shared statics, spawns zombies ahead of the player and fills the HUD,
 * and Update counts the timer down. Other scripts report shots, hits, headshots and kills through
 * the static Register methods and ShowKills. Those static totals outlive the scene, so Scores can
 * read them afterwards. Ending a mission slows time, kills and hides the zombies, then loads scene
 * 4 after a delay; the Escape key instead returns to the level list.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{
	public Text timeRemainingText;
	public Text killsText;
    
    public Transform Zombie1;
    public Transform Zombie2;
    public Transform Zombie3;
    public Transform Zombie4;
    
    /// <summary>
    /// Static so MenuManager.StartGame can set them before this scene loads; together they choose
    /// between a timed survival goal and a kill goal.
    /// </summary>
    public static bool isKillMission;
    public int secondsToSurvive;
    public int killsGoal;
    public static int missionInt;
    
    /// <summary>
    /// Holds the last whole second shown, so the HUD text is rebuilt only when that second changes.
    /// </summary>
    private int timeRemainingInt;
    private float timeToSurviveFloat;
    
    private GameObject player;
    private Transform[] zombieOptions;
    private Transform[] zombies;
    /// <summary>
    /// Zombies are spawned once in Start from this count; nothing here spawns more later.
    /// </summary>
    public int numberOfZombies; 
    
    /// <summary>
    /// Goes false once EndGame runs; RedHitBox ignores damage and kills after that, and unpause
    /// uses it to choose between normal speed and slow motion.
    /// </summary>
    public static bool gameInPlay = true;
    
    public static bool isPaused;
    public GameObject pauseMenu;
    
    public static bool wonMission;
    
    /// <summary>
    /// Run totals are reset by zeroOutTotals in each Start and read by Scores after the mission;
    /// being static, they survive the scene change.
    /// </summary>
    public static int headshots;
    public static int killTotal;
    public static int shotsFired;
    public static int shotsLanded;
    public static float healthAtEnd;
    
    /// <summary>
    /// Awake runs before any Start, so SetupGame's goals are in place before Start writes them to
    /// the HUD and copies secondsToSurvive into the timer fields.
    /// </summary>
    void Awake()
    {
        SetupGame();
    }

    void Start ()
    {
        
        // Requests an ad tagged "gameover" now, so it may be ready when Scores shows it after the
        // mission.
        HZInterstitialAd.fetch("gameover");
        // Statics keep their values between scene loads, so the ended, paused and slow-motion
        // state left by an earlier mission must be reset here.
        gameInPlay = true;
        isPaused = false;
        Time.timeScale = 1;
        
        initZombieOptions();
        zeroOutTotals();
        wonMission = false;
        player = GameObject.FindGameObjectWithTag("Player");
        
        // Example: with the player at x 0, z 10, each zombie lands at x between -15 and 15, z
        // between 30 and 45, and y 0.
        zombies = new Transform[numberOfZombies];
        for (int i=0; i < numberOfZombies; i++)
        {
            zombies[i] = (Transform)Instantiate(GetRandomZombie());
            zombies[i].position = new Vector3(player.transform.position.x + Random.Range(-15f, 15f),
                0, player.transform.position.z + Random.Range(20f, 35f));
        }
        
        // Physics layer settings are global, so these ignored pairs stay in effect after this
        // scene unloads.
        Physics.IgnoreLayerCollision(8, 9, true);
        Physics.IgnoreLayerCollision(8, 8, true);
        Physics.IgnoreLayerCollision(8, 10, true);
        Physics.IgnoreLayerCollision(9, 11, true);
        
        // In a kill mission the timer text is hidden, though Update still writes to it.
        if (isKillMission)
            timeRemainingText.gameObject.SetActive(false);
        else
            timeRemainingText.text = secondsToSurvive / 60 + ":" + secondsToSurvive % 60;
        
        if (isKillMission)
            killsText.text = "Kills: 0/" + killsGoal;
        else
            killsText.text = "Kills: 0";
        
        // Both timer fields start at the full survival time; Update compares them with the seconds
        // since the scene loaded.
        timeRemainingInt = secondsToSurvive;
        timeToSurviveFloat = secondsToSurvive;
    }
    
    /// <summary>
    /// Overwrites the inspector value for the active mission type only. Example: missionInt 5 gives
    /// 60 + 15 = 75 seconds, or 50 + 10 = 60 kills. Mission_Type_Text repeats these formulas for
    /// its goal text, so change both together.
    /// </summary>
    private void SetupGame()
    {
        if (!isKillMission)
        {
            secondsToSurvive = 60 + missionInt * 3;
        }
        else
        {
            killsGoal = 50 + missionInt * 2;
        }
    }
    
    private void zeroOutTotals()
    {
        headshots = 0;
        killTotal = 0;
        shotsFired = 0;
        shotsLanded = 0;
    }
    
    /// <summary>
    /// These static counters can be called without a LevelManager reference; they do not check
    /// gameInPlay.
    /// </summary>
    public static void RegisterHeadshot()
    {
        headshots ++;
    }
    
    public static void RegisterKill()
    {
        killTotal ++;
    }
    
    public static void RegisterShotFired()
    {
        shotsFired ++;
    }
    
    public static void RegisterShotLanded()
    {
        shotsLanded ++;
    }
    
    /// <summary>
    /// Called by RedHitBox.RegisterKill after each counted kill. In survival missions killsGoal
    /// keeps its inspector value, and the isKillMission test keeps it from ending the game.
    /// </summary>
    public void ShowKills()
    {
        if (isKillMission)
            killsText.text = "Kills: " + killTotal + "/" + killsGoal;
        else
            killsText.text = "Kills: " + killTotal;
        
        if (killTotal >= killsGoal && isKillMission)
            EndGame();
    }
	
	void Update ()
	{
        // The int cast truncates toward zero. With 60 seconds to survive, at 0.4 s elapsed
        // (int)59.6 = 59 < 60, so the text becomes "0:59" and stays until 1.4 s.
        if ((int)(timeToSurviveFloat - Time.timeSinceLevelLoad) < timeRemainingInt)
        {
            timeRemainingInt = (int)(timeToSurviveFloat - Time.timeSinceLevelLoad);
            timeRemainingText.text = "Time Remaining: " + string.Format("{0}:{1:00}", timeRemainingInt / 60, timeRemainingInt % 60);
        }
        // Once the time has passed, EndGame runs again every frame; its IsInvoking check keeps
        // only one LoadMenu pending.
        if (Time.timeSinceLevelLoad > timeToSurviveFloat && !isKillMission)
        {
            EndGame();
        }
        
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            returnToMenu();
        }
	}
    
    /// <summary>
    /// Finds objects tagged "enemy" at call time, not just the zombies spawned in Start. It deals
    /// 10000 damage through gotShot to each one that has an EnemyBehavior.
    /// </summary>
    public static void KillAllZombies()
    {
        GameObject[] zombies = GameObject.FindGameObjectsWithTag("enemy");
        foreach (GameObject zombie in zombies)
        {
            EnemyBehavior behavior = zombie.GetComponent<EnemyBehavior>();
            
            if (behavior != null)
                behavior.gotShot(10000);
        }
    }
    
    /// <summary>
    /// GetRandomZombie picks one of the four slots evenly, so duplicate entries set the odds.
    /// Example: missionInt 6 gives Zombie1 50%, Zombie2 25% and Zombie3 25%; missionInt 12 and
    /// above gives each type 25%.
    /// </summary>
    private void initZombieOptions()
    {
        zombieOptions = new Transform[4];
        
        if (missionInt < 2)
        {
            for (int i=0; i < zombieOptions.Length; i++)
            {
                zombieOptions[i] = Zombie1;
            }
        }
        else if (missionInt >= 2 && missionInt < 5)
        {
            zombieOptions[0] = Zombie1;
            zombieOptions[1] = Zombie1;
            zombieOptions[2] = Zombie2;
            zombieOptions[3] = Zombie2;
        }
        else if (missionInt >= 5 && missionInt < 8)
        {
            zombieOptions[0] = Zombie1;
            zombieOptions[1] = Zombie1;
            zombieOptions[2] = Zombie2;
            zombieOptions[3] = Zombie3;
        }
        else if (missionInt >= 8 && missionInt < 12)
        {
            zombieOptions[0] = Zombie1;
            zombieOptions[1] = Zombie2;
            zombieOptions[2] = Zombie3;
            zombieOptions[3] = Zombie3;
        }
        else if (missionInt >= 12)
        {
            zombieOptions[0] = Zombie1;
            zombieOptions[1] = Zombie2;
            zombieOptions[2] = Zombie3;
            zombieOptions[3] = Zombie4;
        }
        else
        {
            zombieOptions[0] = Zombie1;
            zombieOptions[1] = Zombie2;
            zombieOptions[2] = Zombie3;
            zombieOptions[3] = Zombie4;
        }
    }
    
    private Transform GetRandomZombie()
    {
        // The int overload of Random.Range excludes the upper bound, so the index is 0 to 3.
        return zombieOptions[Random.Range(0, 4)];
    }
    
    /// <summary>
    /// Reached when the survival timer runs out or the kill goal is met, and it always marks the
    /// mission as won. At time scale 0.25 the Invoke delays stretch: the 1 s and 2 s waits take
    /// about 4 and 8 real seconds.
    /// </summary>
    private void EndGame()
    {
        gameInPlay = false;
        wonMission = true;
        Time.timeScale = .25f;
        KillAllZombies();
        
        Invoke("DisableAllZombies", 1);
        
        if (!IsInvoking("LoadMenu"))
            Invoke("LoadMenu", 2);
    }
    
    /// <summary>
    /// Returns ammo and saves it through AmmoManager, then restores normal time before loading
    /// scene 4.
    /// </summary>
    private void LoadMenu()
    {
        AmmoManager.ammo_manager.PutAmmoBack();
        AmmoManager.ammo_manager.Save();
        Time.timeScale = 1;
        Application.LoadLevel(4);
    }
    
    /// <summary>
    /// Disables only the zombies spawned in Start, one second of scaled time after they were
    /// killed.
    /// </summary>
    private void DisableAllZombies()
    {
        foreach (Transform zombie in zombies)
        {
            zombie.gameObject.SetActive(false);
        }
    }
    
    public int getMissionInt()
    {
        return missionInt;
    }
    
    /// <summary>
    /// Time scale 0 freezes timeSinceLevelLoad, which stops the survival timer; MouseLook checks
    /// isPaused and ignores swipes.
    /// </summary>
    public void pause()
    {
        pauseMenu.SetActive(true);
        isPaused = true;
        Time.timeScale = 0;
    }
    
    /// <summary>
    /// Restores full speed during play, or the 0.25 slow motion if EndGame already ran.
    /// </summary>
    public void unpause()
    {
        pauseMenu.SetActive(false);
        isPaused = false;
        if (gameInPlay == true)
        {
            Time.timeScale = 1;
        }
        else 
        {
            Time.timeScale = .25f;
        }
    }
    
    /// <summary>
    /// Setting menu_state to "levels" makes MenuManager.Start open the level list in scene 1. This
    /// method leaves the time scale as it is; MenuManager.Start resets it.
    /// </summary>
    public void returnToMenu()
    {
        AmmoManager.ammo_manager.PutAmmoBack();
        AmmoManager.ammo_manager.Save();
        MenuManager.menu_state = "levels";
        Application.LoadLevel(1);
    }
}
