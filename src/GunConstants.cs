/*
 * Per-weapon tuning values held as compile-time constants, grouped as capacity, seconds between
 * automatic shots, power, ammo refill price and weapon price. Gun reads the cooldowns and
 * Gun_Store reads every group for its sliders, prices and ammo cost. The glock has no cooldown
 * constant, so Gun uses 0 for it and Gun_Store shows 0.5. Callers read the values through the
 * class name, so no instance is needed.
 */
using UnityEngine;

public class GunConstants : MonoBehaviour {

    //  CAPACITIES  //
    public const int GLOCK_CAP = 17;
    public const int AK_CAP = 30;
    public const int MAC11_CAP = 32;
    public const int TYPE95_CAP = 40;
    public const int MP5_CAP = 30;
    public const int SAW_CAP = 100;
    public const int P90_CAP = 50;

    //  COOLDOWNS  //
    public const float AK_COOLDOWN = 0.12f;
    /// <summary>
    /// Gun_Store's rate slider maps 1 / (cooldown × 25), so this 0.06 gives about 0.67.
    /// </summary>
    public const float MAC11_COOLDOWN = 0.06f;
    public const float TYPE95_COOLDOWN = 0.1f;
    public const float MP5_COOLDOWN = 0.08f;
    public const float SAW_COOLDOWN = 0.05f;
    public const float P90_COOLDOWN = 0.067f;

    //  TRUEPOWER  //
    public const float GLOCK_POWER = 3f;
    public const float AK_POWER = 5f;
    public const float MAC11_POWER = 2f;
    public const float TYPE95_POWER = 6f;
    public const float MP5_POWER = 3f;
    public const float SAW_POWER = 10f;
    public const float P90_POWER = 6.5f;

    //  COST  //

    public const int GLOCK_AMMO_PRICE = 10;
    public const int AK_AMMO_PRICE = 75;
    public const int MAC11_AMMO_PRICE = 25;
    public const int TYPE95_AMMO_PRICE = 100;
    public const int MP5_AMMO_PRICE = 35;
    public const int SAW_AMMO_PRICE = 500;
    public const int P90_AMMO_PRICE = 250;
    /// <summary>
    /// Gun_Store never charges this, because BuyGun returns early for the glock and hasWeapon
    /// reports it as owned.
    /// </summary>
    public const int GLOCK_PRICE = 0;
    public const int AK_PRICE = 50000;
    public const int MAC11_PRICE = 3000;
    public const int TYPE95_PRICE = 75000;
    public const int MP5_PRICE = 10000;
    public const int SAW_PRICE = 250000;
    public const int P90_PRICE = 150000;
    public const int GRENADE_PRICE = 1000;
    public const int HEALTHPACK_PRICE = 1000;

}
