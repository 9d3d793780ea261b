/*
 * Runs the weapon shop screen: one gun model is shown at a time, with its name, stat sliders,
 * price and owned ammo, and buttons to buy the gun or its ammo using the "cash_id" store item.
 * gunIndex follows the shop's own order (glock, MAC-11, MP5, AK, Type 95, P90, SAW), which differs
 * from the numbering used by Gun and AmmoManager, so hasWeapon, PurchaseAmmo and BuyGun translate
 * it. Navigation and gun purchases call UpdateDisplay, which refreshes the button, ammo panel and
 * price text from ownership. Update eases the three sliders toward values scaled from
 * GunConstants.
 */
using UnityEngine;
using UnityEngine.UI;
using Soomla.Store;

namespace Soomla.Store {
public class Gun_Store : MonoBehaviour {
    //Array of gun objects
    public GameObject[] gunDisplay;
    public string[] gunNames;
    /// <summary>
    /// Shop position 0–6, clamped rather than wrapped by NextGun and PreviousGun. It indexes
    /// gunDisplay and gunNames, so both need seven entries.
    /// </summary>
    private int gunIndex;

    //text objects
    public Text gunName, gunNameShadow;
    public Text buyWeaponText;
    public Button buyWeaponBtn;

    //slider objects
    public Slider capacitySlider;
    public Slider powerSlider;
    public Slider rateSlider;
    private float capacitySliderValue, capacityFloat;
    private float powerSliderValue, powerFloat;
    private float rateSliderValue, rateFloat;
    

    //ammo panel objects
    public GameObject AmmoPanel;
    public Text ammoCostText;
    public Text ammoQuantityText;

    //price text
    public Text gunPriceText, gunPriceTextShadow;
    
    //dialog boxes
    public GameObject MoneyDialog;
    public GameObject ConfirmDialog;
    public Text ConfirmText;

    //OnEnable
    void OnEnable()
    {
        UpdateDisplay(false);
    }

    private float NormalizeCapacity()
    {
        // The SAW's 100 rounds fill the slider (1.0), and the glock's 17 gives 0.17.
        return getCapacity() / 100f;
    }

    private float NormalizePower()
    {
        // The SAW's 10 maps to 1.0 and the P90's 6.5 to 0.65.
        return getPower() / 10f;
    }

    private float NormalizeRate()
    {
        // A shorter cooldown gives a fuller bar: MAC-11 0.06 gives 1/1.5 ≈ 0.67, SAW 0.05 gives
        // 0.8, and the glock's 0.5 gives 0.08. getCooldown never returns 0, so this never divides
        // by zero.
        return 1f / (getCooldown() * 25f);
    }

    void Update()
    {
        // Each frame moves a slider by at most 0.03, so going from 0 to 1 takes about 34 frames,
        // which animates the change between guns.
        capacitySliderValue = Mathf.MoveTowards(capacitySliderValue, NormalizeCapacity(), 0.03f);
        capacitySlider.value = capacitySliderValue;
        powerSliderValue = Mathf.MoveTowards(powerSliderValue, NormalizePower(), 0.03f);
        powerSlider.value = powerSliderValue;
        rateSliderValue = Mathf.MoveTowards(rateSliderValue, NormalizeRate(), 0.03f);
        rateSlider.value = rateSliderValue;
    }

    //go to next gun
    public void NextGun()
    {
        if (gunIndex == 6) return;
        gunIndex++;
        UpdateDisplay(false);
    }

    //go to previous gun
    public void PreviousGun()
    {
        if (gunIndex == 0) return;
        gunIndex--;
        UpdateDisplay(false);
    }

    //update the gun display 
    public void UpdateDisplay(bool dialog)
    {
        //show only the selected gun object
        for (int i = 0; i < 7; i++)
        {
            // With dialog true, every model is hidden, as PurchaseWeapon does while the money
            // dialog is up.
            if (!dialog)
            {
                if (i == gunIndex) gunDisplay[i].SetActive(true);
                else gunDisplay[i].SetActive(false);
            }
            else gunDisplay[i].SetActive(false);
        }
        //set gun name
        gunName.text = gunNames[gunIndex];
        gunNameShadow.text = gunNames[gunIndex];

        //update the buy button
        UpdateButton();
        SetAmmoPanel();
        SetPriceText();
        // Any open confirm dialog is closed, so navigating away cancels a pending purchase.
        ConfirmDialog.SetActive(false);
    }

    //check whether player has a particular gun
    private bool hasWeapon()
    {
        // Shop index to AmmoManager index: 1→2, 2→4, 3→1, 4→3, 5→6, 6→5. The glock always counts
        // as owned.
        if (gunIndex == 0) return true;
        if (gunIndex == 1) return AmmoManager.ammo_manager.hasWeapon(2);
        if (gunIndex == 2) return AmmoManager.ammo_manager.hasWeapon(4);
        if (gunIndex == 3) return AmmoManager.ammo_manager.hasWeapon(1);
        if (gunIndex == 4) return AmmoManager.ammo_manager.hasWeapon(3);
        if (gunIndex == 5) return AmmoManager.ammo_manager.hasWeapon(6);
        if (gunIndex == 6) return AmmoManager.ammo_manager.hasWeapon(5);
        return false;      
    }

    //set price for each gun 
    private void SetPriceText()
    {
        if (hasWeapon())
        {
            gunPriceText.gameObject.SetActive(false);
            gunPriceTextShadow.gameObject.SetActive(false);
        }
        else
        {
            string priceText = "$" + getPrice().ToString();
            gunPriceText.gameObject.SetActive(true);
            gunPriceTextShadow.gameObject.SetActive(true);
            gunPriceText.text = priceText;
            gunPriceTextShadow.text = priceText;
        }
        
       
        
    }
    private int getPrice() 
    {
        if (gunIndex == 0) return GunConstants.GLOCK_PRICE;
        else if (gunIndex == 1) return GunConstants.MAC11_PRICE;
        else if (gunIndex == 2) return GunConstants.MP5_PRICE;
        else if (gunIndex == 3) return GunConstants.AK_PRICE;
        else if (gunIndex == 4) return GunConstants.TYPE95_PRICE;
        else if (gunIndex == 5) return GunConstants.P90_PRICE;
        else if (gunIndex == 6) return GunConstants.SAW_PRICE;
        else return 0;
    }
    //activate ammo panel if weapon has been bought
    private void SetAmmoPanel()
    {
        // Unowned guns hide the ammo panel, so their ammo can't be bought from this screen.
        if (!hasWeapon())
        {
            AmmoPanel.SetActive(false);
            return;
        }
        AmmoPanel.SetActive(true);
        ammoCostText.text = "Ammo Cost: $" + getAmmoPrice().ToString();
        ammoQuantityText.text= getAmmo().ToString();
    }
    //buy ammo
    public void BuyAmmo()
    {
        if (StoreInventory.GetItemBalance("cash_id") < getAmmoPrice())
        {
            MoneyDialog.SetActive(true);
        }
        else
        {
            PurchaseAmmo();
            // Only the quantity is refreshed; the cost text is still correct because gunIndex has
            // not changed.
            ammoQuantityText.text = getAmmo().ToString();
        }
    }
    //add a certain amount of ammo to player's stock
    private void PurchaseAmmo()
    {
        if (gunIndex == 0) AmmoManager.ammo_manager.PurchaseAmmo(0);
        else if (gunIndex == 1) AmmoManager.ammo_manager.PurchaseAmmo(2);
        else if (gunIndex == 2) AmmoManager.ammo_manager.PurchaseAmmo(4);
        else if (gunIndex == 3) AmmoManager.ammo_manager.PurchaseAmmo(1);
        else if (gunIndex == 4) AmmoManager.ammo_manager.PurchaseAmmo(3);
        else if (gunIndex == 5) AmmoManager.ammo_manager.PurchaseAmmo(6);
        else if (gunIndex == 6) AmmoManager.ammo_manager.PurchaseAmmo(5);
        else return;
        // Cash is taken after the stock is added, and the else return above keeps an out-of-range
        // index from being charged.
        StoreInventory.TakeItem("cash_id", getAmmoPrice());
    }
    //get gun capacity
    private int getCapacity()
    {
        if (gunIndex == 0) return GunConstants.GLOCK_CAP;
        else if (gunIndex == 1) return GunConstants.MAC11_CAP;
        else if (gunIndex == 2) return GunConstants.MP5_CAP;
        else if (gunIndex == 3) return GunConstants.AK_CAP;
        else if (gunIndex == 4) return GunConstants.TYPE95_CAP;
        else if (gunIndex == 5) return GunConstants.P90_CAP;
        else if (gunIndex == 6) return GunConstants.SAW_CAP;
        else return 0;
    }
    //get quantity of ammo left for a particular gun
    private int getAmmo()
    {
        // Reads the per-gun fields directly, in shop order.
        if (gunIndex == 0) return AmmoManager.ammo_manager.glock_ammo;
        else if (gunIndex == 1) return AmmoManager.ammo_manager.mac11_ammo;
        else if (gunIndex == 2) return AmmoManager.ammo_manager.mp5_ammo;
        else if (gunIndex == 3) return AmmoManager.ammo_manager.ak47_ammo;
        else if (gunIndex == 4) return AmmoManager.ammo_manager.type95_ammo;
        else if (gunIndex == 5) return AmmoManager.ammo_manager.p90_ammo;
        else if (gunIndex == 6) return AmmoManager.ammo_manager.saw_ammo;
        else return 0;
    }
    //get gun's power
    private float getPower()
    {
        if (gunIndex == 0) return GunConstants.GLOCK_POWER;
        else if (gunIndex == 1) return GunConstants.MAC11_POWER;
        else if (gunIndex == 2) return GunConstants.MP5_POWER;
        else if (gunIndex == 3) return GunConstants.AK_POWER;
        else if (gunIndex == 4) return GunConstants.TYPE95_POWER;
        else if (gunIndex == 5) return GunConstants.P90_POWER;
        else if (gunIndex == 6) return GunConstants.SAW_POWER;
        else return 0;
    }
    //get gun's rate of fire
    private float getCooldown()
    {
        // A display-only rate for the glock; Gun itself uses 0 for it.
        if (gunIndex == 0) return 0.50f;
        else if (gunIndex == 1) return GunConstants.MAC11_COOLDOWN;
        else if (gunIndex == 2) return GunConstants.MP5_COOLDOWN;
        else if (gunIndex == 3) return GunConstants.AK_COOLDOWN;
        else if (gunIndex == 4) return GunConstants.TYPE95_COOLDOWN;
        else if (gunIndex == 5) return GunConstants.P90_COOLDOWN;
        else if (gunIndex == 6) return GunConstants.SAW_COOLDOWN;
        else return 0.50f;
    }
    //get price based on gun type
    private int getAmmoPrice()
    {
        if (gunIndex == 0) return GunConstants.GLOCK_AMMO_PRICE;
        else if (gunIndex == 1) return GunConstants.MAC11_AMMO_PRICE;
        else if (gunIndex == 2) return GunConstants.MP5_AMMO_PRICE;
        else if (gunIndex == 3) return GunConstants.AK_AMMO_PRICE;
        else if (gunIndex == 4) return GunConstants.TYPE95_AMMO_PRICE;
        else if (gunIndex == 5) return GunConstants.P90_AMMO_PRICE;
        else if (gunIndex == 6) return GunConstants.SAW_AMMO_PRICE;
        else return 0;
    }
    //Update the buy button state
    private void UpdateButton()
    {
        if (hasWeapon())
        {
            buyWeaponText.text = "Equipped";
            buyWeaponBtn.interactable = false;
        }
        else
        {
            buyWeaponText.text = "Buy";
            buyWeaponBtn.interactable = true;
        }
    }
    //buys the gun, takes its price and saves ownership
    public void BuyGun()
    {
        // The glock returns before any cash is taken. The balance is checked in PurchaseWeapon
        // before the confirm dialog opens, not here.
        if (gunIndex == 0) return;
        else if (gunIndex == 1) AmmoManager.ammo_manager.hasMac11 = true;
        else if (gunIndex == 2) AmmoManager.ammo_manager.hasMp5 = true;
        else if (gunIndex == 3) AmmoManager.ammo_manager.hasAk47 = true;
        else if (gunIndex == 4) AmmoManager.ammo_manager.hasType95 = true;
        else if (gunIndex == 5) AmmoManager.ammo_manager.hasP90 = true;
        else if (gunIndex == 6) AmmoManager.ammo_manager.hasSaw = true;
        else return;
        // getPrice still sees the same gunIndex, so the charge matches the price that was shown.
        StoreInventory.TakeItem("cash_id", getPrice());
        UpdateDisplay(false);
        // Ownership is saved after the display has been refreshed.
        AmmoManager.ammo_manager.Save();
    }
    public void PurchaseWeapon()
    {
        if (StoreInventory.GetItemBalance("cash_id") >= getPrice())
        {
            ConfirmDialog.SetActive(true);
            ConfirmText.text = "Buy weapon for $" + getPrice().ToString() + "?";
        }
        else
        {
            MoneyDialog.SetActive(true);
            // Hides every gun model behind the money dialog and also closes the confirm dialog.
            UpdateDisplay(true);
        }
    }
}
}
