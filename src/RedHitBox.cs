/*
 * Handles player damage. A 10-point shield absorbs hits before a 10-point health pool, the bars
 * show each value over 10, and a transparent overlay flashes and fades on every hit. Health at or
 * below zero loads scene 4, and below 3 a warning shows until a healthpack from AmmoManager
 * restores full health. Kills are passed to LevelManager only while a mission is in play.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class RedHitBox : MonoBehaviour
{
    private Color color;
    
    private float health = 10f;
    
    public Camera mainCamera;
    
    public Slider healthBar;
    
    /*******************
     * Shield 
     * ***************/
    public Slider shieldBar;
    private float shield = 10f;
    /**************/
    
    public Text healthpackText;
    public GameObject lifeWarning;
    
    public LevelManager levelManager;
    // Use this for initialization
    void Start()
    {
        healthBar.value = 1f;
        lifeWarning.SetActive(false);
        // Alpha 0 keeps the overlay invisible until Flash raises it.
        color = renderer.material.color;
        color.a = 0;
        renderer.material.color = color;
        healthpackText.text = AmmoManager.ammo_manager.GetHealthpacks().ToString();
    }

    public void Flash(float damage)
    {
        if (LevelManager.gameInPlay == true)
        {
            if (shield > 0)
            {
                // Example: shield 4 and damage 6 leave shield at 0 and health at 10 - 2 = 8.
                if (shield >= damage)
                {
                    shield -= damage;
                    shieldBar.value = shield / 10f;
                }

                else
                {
                    health -= (damage - shield);
                    shield = 0;
                    shieldBar.value = 0;
                    healthBar.value = health / 10f;

                    if (health <= 0)
                    {
                        Application.LoadLevel(4);
                    }

                    if (health < 3)
                    {
                        lifeWarning.SetActive(true);
                    }
                }
            }

            else
            {
                health -= damage;


                if (health <= 0)
                {
                    Application.LoadLevel(4);
                }


                if (health < 3)
                {
                    lifeWarning.SetActive(true);
                }
                healthBar.value = health / 10f;
            }


            //if something is already playing on the sound source, don't try to play 2 simultaneously
            if (!audio.isPlaying)
            {
                audio.Play();
            }

            color.a = 1;
            renderer.material.color = color;
            StartCoroutine("FlashColor");
        }
    }
    
    public void RegisterKill()
    {
        if (LevelManager.gameInPlay == true)
        {
            LevelManager.RegisterKill();
            levelManager.ShowKills();
        }
    }
	
	/// <summary>
	/// Lowers alpha by 0.1 every 0.05 s of scaled time; starting from 1 it takes about eleven
	/// steps, roughly half a second at normal speed.
	/// </summary>
	IEnumerator FlashColor()
	{
		while (renderer.material.color.a >= 0)
		{
			// Fade alpha
			color.a -= .1f;
			renderer.material.color = color;
			
			yield return new WaitForSeconds(.05f);
		}
	}

	/// <summary>
	/// Restores health only, not shield, and only when a healthpack is available.
	/// </summary>
	public void Heal()
	{
		if (AmmoManager.ammo_manager.GetHealthpacks() > 0)
		{
			health = 10;
			healthBar.value = health / 10f;
			AmmoManager.ammo_manager.UseHealthpack();
	        healthpackText.text = AmmoManager.ammo_manager.GetHealthpacks().ToString();
            lifeWarning.SetActive(false);
		}
	}
}
