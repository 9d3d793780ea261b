/*
 * Drives the player's weapon: it restores the saved gun index, shows that gun's model, and fires
 * raycasts that damage enemies and place pooled hit effects. Clip, stock, power, grenades and
 * prices are read from and written to AmmoManager.ammo_manager, and LevelManager is told about
 * shots fired, shots landed and headshots. Automatic guns fire from Update while the UI button is
 * held, and the glock fires once per FirePistol call. Two coroutines gate firing: FireWait clears
 * canFire for the gun's cooldown, and ReloadWait sets isReloading for one second. Reloads, ammo
 * purchases and gun changes refresh the ammo texts and the buy-ammo prompt.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Soomla.Store {
public class Gun : MonoBehaviour, IEventSystemHandler {
    //sounds
    public Animation fireAnimation;
    public AudioSource fireSound;
    public Transform camera;
    public bool canFire;
    public AudioClip mac_11Audio;
    public AudioClip empty_click;
    public AudioClip cocking_sound;
    //gun models
    public GameObject assault_rifle;
    public GameObject mac_11;
    public GameObject type_95;
    public GameObject mp5;
    public GameObject saw;
    public GameObject p90;
    //wall prefabs
    public Transform SplatterPrefab, GrenadeExplosionPrefab, DirtPrefab, HeadshotPrefab;
    //muzzle flash
    public Transform muzzle_flash;
    /// <summary>
    /// Seconds that FireWait keeps canFire false after each automatic shot. It is set by pickGun
    /// and is 0 for the glock.
    /// </summary>
    private float coolDown;
    /// <summary>
    /// Index 0–6 shared with AmmoManager, FlashPositions and pickGun. Going by the models pickGun
    /// enables and the cooldowns it assigns: 0 glock, 1 AK, 2 MAC-11, 3 Type 95, 4 MP5, 5 SAW, 6
    /// P90.
    /// </summary>
    private int gunNumber;
    private bool isReloading;
    //particle queue
    private Queue<Transform> SplatterQueue, DirtQueue, HeadshotQueue;
    //grenade
    private Transform Explosion;
    public Text AmmoPriceText;
    /// <summary>
    /// Muzzle flash local position for each gun, indexed by gunNumber, so it needs seven entries.
    /// </summary>
    public Vector3[] FlashPositions;
    public Animation GrenadeCameraShake;
    /// <summary>
    /// Shell particle stream, emitting only while the SAW (gun 5) fires with rounds in the clip.
    /// </summary>
    public ParticleSystem bullets;
    //gui
    public Text clipText, ammoText, grenadeText;
    public GameObject buyAmmoText;

    /// <summary>
    /// Set by pressed and cleared by notpressed. Update polls it every frame for automatic fire.
    /// </summary>
    private bool buttonHeld;

    public void pressed(BaseEventData eventData)
    {
        buttonHeld = true;
    }
    public void notpressed(BaseEventData eventData)
    {
        buttonHeld = false;
    }
    //INITIALIZATION
    void Start () {
        canFire = true;
        //get player's current gun
        gunNumber = PlayerPrefs.GetInt("selectedGun");
        // pickGun must run before any shot, because it sets coolDown for the loaded index.
        pickGun();

        //queue
        SplatterQueue = new Queue<Transform>(6);
        // Six splatter effects are parked at y −100, and FireRay reuses them round-robin instead
        // of instantiating one per hit.
        for (int i = 0; i < 6; i++) SplatterQueue.Enqueue((Transform)Instantiate(SplatterPrefab, new Vector3(0f, -100f, 0f), Quaternion.identity));
        //wall hold
        DirtQueue = new Queue<Transform>(6);
        for (int i = 0; i < 6; i++) DirtQueue.Enqueue((Transform)Instantiate(DirtPrefab, new Vector3(0f, -100f, 0f), Quaternion.identity));
        //headshots
        HeadshotQueue = new Queue<Transform>(6);
        for (int i = 0; i < 6; i++) HeadshotQueue.Enqueue((Transform)Instantiate(HeadshotPrefab, new Vector3(0f, -100f, 0f), Quaternion.identity));
        //grenade explosion
        Explosion = (Transform)Instantiate(GrenadeExplosionPrefab, new Vector3(0f, -100f, 0f), Quaternion.identity);
        // Hidden until UseGrenade moves it into place and shows it.
        Explosion.gameObject.SetActive(false);

        //reload guns on start up
        for (int i = 0; i < 7; i++) AmmoManager.ammo_manager.Reload(i);

        // The texts are filled after the reload loop above, so the clip counts shown are the
        // reloaded ones.
        ReportAmmo();
        BuyAmmoAnnouncement();

        ReportGrenades();
        SetAmmoPriceText();
    }

    private void ReportGrenades()
    {
        grenadeText.text = AmmoManager.ammo_manager.GetGrenades().ToString();
    }

    //Update gui with clip and remaining ammo
    private void ReportAmmo()
    {
        clipText.text = AmmoManager.ammo_manager.GetAmmoInClip(gunNumber).ToString() + "|";
        ammoText.text = AmmoManager.ammo_manager.GetRemainingAmmo(gunNumber).ToString();
    }
    

    //AUTOMATIC WEAPONS
    void Update () {
        // The glock (0) is excluded and fires only through FirePistol. Fire is called every frame
        // here but does nothing until FireWait restores canFire.
        if (buttonHeld && gunNumber != 0)
        {
            Fire();
            // Checked after Fire, so spending the last round this frame already turns the
            // particles off.
            if (gunNumber == 5 && AmmoManager.ammo_manager.GetAmmoInClip(gunNumber) > 0)
            {
                bullets.enableEmission = true;
            }
            else
            {
                bullets.enableEmission = false;
            }
        }
        // Releasing the button stops the particles for every gun, not only the SAW.
        if(!buttonHeld)
        {
            bullets.enableEmission = false;
        }
    }

    //FIRE WEAPON
    public void Fire()
    {
        // All three gates must pass: the cooldown is over, no reload is running, and the clip
        // holds at least one round. An empty clip is not reloaded here, unlike in FirePistol.
        if (canFire && !isReloading && AmmoManager.ammo_manager.GetAmmoInClip(gunNumber) > 0)
        {
            FireRay();
            // The MAC-11 and MP5 use PlayOneShot, which lets rapid shots overlap; the other guns
            // restart fireSound.
            if (gunNumber != 2 && gunNumber != 4) fireSound.Play();
            else audio.PlayOneShot(mac_11Audio);
            fireAnimation.Play();
            StartCoroutine("GunFlash");
            AmmoManager.ammo_manager.FireGun(gunNumber);
            ReportAmmo();

            // Started last. While it runs, canFire is false and the repeated Fire calls from
            // Update are ignored.
            StartCoroutine("FireWait");
        }

    }
    public void FirePistol()
    {
        //glock is semi automatic
        if (AmmoManager.ammo_manager.GetAmmoInClip(gunNumber) <= 0)
        {
            if (AmmoManager.ammo_manager.GetRemainingAmmo(gunNumber) > 0)
            {
                Reload();
            }
            else audio.PlayOneShot(empty_click);
        }
        // No FireWait is started here, so the pistol's rate is limited only by how often
        // FirePistol is called.
        if (gunNumber == 0 && canFire && !isReloading && AmmoManager.ammo_manager.GetAmmoInClip(gunNumber) > 0)
        {
            FireRay();
            fireSound.Play();
            fireAnimation.Play();
            StartCoroutine("GunFlash");
            AmmoManager.ammo_manager.FireGun(gunNumber);
            ReportAmmo();
        }
    }
    
    //SHOOT THE ZOMBIE THROUGH RAYCAST
    private void FireRay () {
        RaycastHit hit;
        // Bit 9, inverted, gives a mask of every layer except 9, so colliders on layer 9 never
        // stop the ray.
        int enemyLayerMask = 1 << 9;
        enemyLayerMask = ~enemyLayerMask;
        //determine collisions

        Vector3 fwd = camera.transform.TransformDirection(Vector3.forward);
        // Infinite range along the camera's forward axis; the tag of the first hit chooses the
        // branch.
        if (Physics.Raycast(camera.position, fwd, out hit, Mathf.Infinity, enemyLayerMask)) {
            if (hit.transform.tag.Equals("enemy"))
            {
                EnemyBehavior enemy = hit.transform.gameObject.GetComponent<EnemyBehavior>();
                if (enemy != null)
                {
                    enemy.gotShot(AmmoManager.ammo_manager.GetPower(gunNumber));
                    // The effect is dequeued and then enqueued again, so with six in the pool the
                    // seventh hit moves the oldest splatter.
                    Transform Splatter = SplatterQueue.Dequeue();
                    Splatter.gameObject.SetActive(true);
                    Splatter.position = hit.point;
                    SplatterQueue.Enqueue(Splatter);
                    LevelManager.RegisterShotLanded();
                }
            }
            else if (hit.transform.tag.Equals("ground"))
            {
                Transform Dirt = DirtQueue.Dequeue();
                Dirt.gameObject.SetActive(true);
                // Dirt is placed one unit above the hit point rather than at it.
                Dirt.position = new Vector3(hit.point.x, hit.point.y + 1f, hit.point.z);
                DirtQueue.Enqueue(Dirt);
                
            }
            else if (hit.transform.tag.Equals("head"))
            {
                Debug.Log("Headshot!");
                HeadBehavior head = hit.transform.gameObject.GetComponent<HeadBehavior>();
                // A head whose parent already reports dead is ignored, so it gets no damage,
                // effect or headshot count.
                if (head != null && !head.isDead())
                {
                    // HeadBehavior scales this power by 2.5 before passing it to the parent
                    // EnemyBehavior.
                    head.Headshot(AmmoManager.ammo_manager.GetPower(gunNumber));
                    Transform headshot = HeadshotQueue.Dequeue();
                    headshot.gameObject.SetActive(true);
                    headshot.position = hit.point;
                    HeadshotQueue.Enqueue(headshot);
                    LevelManager.RegisterHeadshot();
                    LevelManager.RegisterShotLanded();
                }

            }
            
        }
        // Counted on every call, hit or miss, including ground hits, so fired minus landed gives
        // the shots that did not land.
        LevelManager.RegisterShotFired();
        
    }

    //RELOAD
    public void Reload()
    {
        // With no stock nothing happens, and the buy-ammo prompt stays as BuyAmmoAnnouncement last
        // set it.
        if (AmmoManager.ammo_manager.GetRemainingAmmo(gunNumber) > 0)
        {
            audio.PlayOneShot(cocking_sound);
            AmmoManager.ammo_manager.Reload(gunNumber);
            ReportAmmo();
            BuyAmmoAnnouncement();
            GetComponent<Animation>().Play("reload");
            // Blocks Fire and FirePistol for one second after the reload.
            StartCoroutine("ReloadWait");
        }
    }

    private IEnumerator ReloadWait()
    {
        // Set before the first yield, so it takes effect in the same call that starts the
        // coroutine.
        isReloading = true;
        yield return new WaitForSeconds(1f);
        isReloading = false;
    }
    private IEnumerator FireWait()
    {
        canFire = false;
        // Only Fire starts this, so the glock's coolDown of 0 never gates it.
        yield return new WaitForSeconds(coolDown);
        canFire = true;
    }

    public void UseGrenade()
    {
        if (AmmoManager.ammo_manager.GetGrenades() > 0)
        {
            Explosion.gameObject.SetActive(true);
            // Placed 2 units up and 15 units along world z from this object, not along the
            // camera's facing.
            Explosion.position = new Vector3(this.transform.position.x, this.transform.position.y + 2f, this.transform.position.z + 15f);
            // LevelManager.KillAllZombies is called no matter where the explosion appears.
            LevelManager.KillAllZombies();
            GrenadeCameraShake.Play();
            AmmoManager.ammo_manager.UseGrenade();
            ReportGrenades();
        }
    }



    /// <summary>
    /// Shows only the selected model; this object's own renderer is gun 0.
    /// </summary>
    private void pickGun() {
        // Each branch shows exactly one model: renderers for the glock, MAC-11, AK, Type 95 and
        // MP5, and SetActive for the SAW and P90. An index outside 0–6 changes nothing and keeps
        // the previous coolDown.
        if (gunNumber == 0) {
            renderer.enabled = true;
            mac_11.renderer.enabled = false;
            assault_rifle.renderer.enabled = false;
            type_95.renderer.enabled = false;
            mp5.renderer.enabled = false;
            saw.SetActive(false);
            p90.SetActive(false);
            coolDown = 0;
        } else if (gunNumber == 1) {
            renderer.enabled = false;
            mac_11.renderer.enabled = false;
            assault_rifle.renderer.enabled = true;
            type_95.renderer.enabled = false;
            mp5.renderer.enabled = false;
            saw.SetActive(false);
            p90.SetActive(false);
            coolDown = GunConstants.AK_COOLDOWN;
        } else if (gunNumber == 2) {
            renderer.enabled = false;
            mac_11.renderer.enabled = true;
            assault_rifle.renderer.enabled = false;
            type_95.renderer.enabled = false;
            mp5.renderer.enabled = false;
            saw.SetActive(false);
            p90.SetActive(false);
            coolDown = GunConstants.MAC11_COOLDOWN;
        } else if (gunNumber == 3) {
            renderer.enabled = false;
            mac_11.renderer.enabled = false;
            assault_rifle.renderer.enabled = false;
            type_95.renderer.enabled = true;
            mp5.renderer.enabled = false;
            saw.SetActive(false);
            p90.SetActive(false);
            coolDown = GunConstants.TYPE95_COOLDOWN;
        } else if (gunNumber == 4) {
            renderer.enabled = false;
            mac_11.renderer.enabled = false;
            assault_rifle.renderer.enabled = false;
            type_95.renderer.enabled = false;
            mp5.renderer.enabled = true;
            saw.SetActive(false);
            p90.SetActive(false);
            coolDown = GunConstants.MP5_COOLDOWN;
        }
        else if (gunNumber == 5)
        {
            renderer.enabled = false;
            mac_11.renderer.enabled = false;
            assault_rifle.renderer.enabled = false;
            type_95.renderer.enabled = false;
            mp5.renderer.enabled = false;
            saw.SetActive(true);
            p90.SetActive(false);
            coolDown = GunConstants.SAW_COOLDOWN;
        }
        else if (gunNumber == 6)
        {
            renderer.enabled = false;
            mac_11.renderer.enabled = false;
            assault_rifle.renderer.enabled = false;
            type_95.renderer.enabled = false;
            mp5.renderer.enabled = false;
            saw.SetActive(false);
            p90.SetActive(true);
            coolDown = GunConstants.P90_COOLDOWN;
        }
        
    }

    public void CycleGuns() {
        // Trace from 6: the increment gives 7, which hasWeapon checks first. If 7 is not owned,
        // the next pass resets to 0, and the loop then steps upward. The loop ends only when
        // hasWeapon returns true for some index.
        gunNumber++;
        while (!AmmoManager.ammo_manager.hasWeapon(gunNumber))
        {
            if (gunNumber > 6) gunNumber = 0;
            else gunNumber++;
        }
        pickGun();
        ReportAmmo();
        SetAmmoPriceText();
        BuyAmmoAnnouncement();
        
    }
    //MUZZLE FLASH SHORT ENUMERATOR
    private IEnumerator GunFlash() {
        muzzle_flash.gameObject.SetActive(true);
        // Throws if FlashPositions has no entry for the current index.
        muzzle_flash.localPosition = FlashPositions[gunNumber];
        yield return new WaitForSeconds(0.02f);
        muzzle_flash.gameObject.SetActive(false);
    }

    public void BuyAmmo()
    {
        // If the cash item is below the ammo price, nothing happens and no dialog is shown.
        if(StoreInventory.GetItemBalance("cash_id") >= AmmoManager.ammo_manager.GetAmmoPrice(gunNumber))
        {
            AmmoManager.ammo_manager.PurchaseAmmo(gunNumber);
            StoreInventory.TakeItem("cash_id", AmmoManager.ammo_manager.GetAmmoPrice(gunNumber));
            audio.PlayOneShot(cocking_sound);
            ReportAmmo();
            AmmoPriceText.gameObject.SetActive(true);
            BuyAmmoAnnouncement();
        }
    }

    private void BuyAmmoAnnouncement()
    {
        // The prompt appears only when no stock remains outside the clip.
        if (AmmoManager.ammo_manager.GetRemainingAmmo(gunNumber) > 0) buyAmmoText.SetActive(false);
        else buyAmmoText.SetActive(true);

    }

    public void BuyGrenade()
    {
        // Adds one grenade through AmmoManager, and the count text is refreshed right after.
        AmmoManager.ammo_manager.BuyGrenades(1);
        ReportGrenades();
    }

    public void SetAmmoPriceText()
    {
        // A price of 35, for example, shows as "- $35".
        AmmoPriceText.text = "- $" + AmmoManager.ammo_manager.GetAmmoPrice(gunNumber);
    } 
    
	private void OnDisable() {
		// Saved so that the next Start reads the same gun back from PlayerPrefs.
		PlayerPrefs.SetInt("selectedGun", gunNumber);
    }
}
}
