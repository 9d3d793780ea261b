/*
 * Keeps the player's weapon inventory in one object that survives scene loads: reserve ammo per
 * gun, rounds loaded in each clip, grenades, healthpacks and which guns are unlocked. The per-gun
 * methods take a gun number from 0 to 6 and switch on it in field order, starting with the glock
 * at 0, and unknown numbers fall to a default case. FireGun takes rounds from a clip, Reload
 * refills the clip from reserve up to the cap in GunConstants, and PutAmmoBack empties every clip
 * back into reserve. Save writes reserve counts, grenades, healthpacks and unlock flags to a
 * binary file, Load restores them, and clip contents are never stored.
 */
using UnityEngine;
using System;
using System.IO;

public class AmmoManager : MonoBehaviour {
	
	/// <summary>
	/// The first instance to wake sets this, and every later copy destroys itself, so other scripts
	/// reach the inventory through this static field.
	/// </summary>
	public static AmmoManager ammo_manager;		//singleton
	
	//Used to determine how much ammo the player has on each weapon
	public int glock_ammo;
	public int ak47_ammo;
	public int mac11_ammo;
	public int type95_ammo;
	public int mp5_ammo;
	public int saw_ammo;
	public int p90_ammo;
	
	//Used to determine how much ammo is left in each clip
	private int glockClip;
	private int ak47Clip;
	private int mac11Clip;
	private int type95Clip;
	private int mp5Clip;
	private int sawClip;
	private int p90Clip;
	
	//used to track other inventory items
	public int grenades;
	public int healthpacks;
	
	//used to determine if the player has unlocked a weapon
	public bool hasAk47;
	public bool hasMac11;
	public bool hasType95;
	public bool hasMp5;
	public bool hasSaw;
	public bool hasP90;
	
	//singleton checker
	void Awake() {
		// The surviving instance is marked DontDestroyOnLoad, so its counts carry across scene
		// changes.
		if(ammo_manager == null) {
			DontDestroyOnLoad(gameObject);
			ammo_manager = this;
		} else {
			Destroy(gameObject);
		}
		
		//loads any existing inventory quantities
		Load();
	}
	
	//returns the number of grenades
	public int GetGrenades() {
		return grenades;
	}
	
	//used when the player uses a grenade
	public void UseGrenade() {
		// The count is not checked before decrementing, so at 0 it becomes -1; callers that need a
		// floor should test GetGrenades first.
		grenades--;
	}
	
	//updates the grenade count
	public void BuyGrenades(int quantity) {
		grenades += quantity;
	}
	
	//returns the number of healthpacks
	public int GetHealthpacks() {
		return healthpacks;
	}
	
	//updates the healthpack count
	public void BuyHealthpacks(int quantity) {
		healthpacks += quantity;
	}
	
	//used when the player uses a healthpack
	public void UseHealthpack() {
		// The same applies here: at 0 the count becomes -1, so test GetHealthpacks before calling.
		healthpacks--;
	}
	
	//returns true if the corresponding weapon is unlocked
	public bool hasWeapon(int gunNumber) {
		// Gun 0, the glock, needs no unlock flag and always returns true, and numbers outside 0 to
		// 6 return false.
		switch(gunNumber) {
			case 0:
				return true;
			break;
			
			case 1:
				return hasAk47;
			break;
			
			case 2:
				return hasMac11;
			break;
			
			case 3:
				return hasType95;
			break;
			
			case 4:
				return hasMp5;
				break;
				
			case 5:
				return hasSaw;
			break;
			
			case 6:
				return hasP90;
			break;
			
			default:
				return false;
			break;
		}
	}
	
	//used when the player fires a weapon
	public void FireGun(int gunNumber) {
		//decreaes the clip size for the corresponding gun
		switch(gunNumber) {
			// Each call removes exactly one round, and the clip is not checked here, so callers
			// should test GetAmmoInClip first.
			case 0:
				glockClip--;
			break;
			
			case 1:
				ak47Clip--;
			break;
			
			case 2:
				mac11Clip--;
			break;
			
			case 3:
				type95Clip--;
			break;
			
			case 4:
				mp5Clip--;
			break;
			
			case 5:
				sawClip--;
			break;
			
			case 6:
				p90Clip--;
			break;
			
			default:
				Debug.Log("Some sort of problem");
			break;
		}
	}
	
	//returns the number of bullets currently in the clip
	public int GetAmmoInClip(int gunNumber) {
		// The default returns 0, so an unknown gun looks the same as an empty clip.
		switch(gunNumber) {
			case 0:
				return glockClip;
			break;
			
			case 1:
				return ak47Clip;
			break;
			
			case 2:
				return mac11Clip;
			break;
			
			case 3:
				return type95Clip;
			break;
			
			case 4:
				return mp5Clip;
			break;
			
			case 5:
				return sawClip;
			break;
			
			case 6:
				return p90Clip;
			break;
			
			default:
				Debug.Log("get ammo problem");
				return 0;
			break;
		}
	}
	
	//returns the remaining number of bullets in a players possession
	public int GetRemainingAmmo(int gunNumber) {
		switch(gunNumber) {
			case 0:
				return glock_ammo;
			break;
			
			case 1:
				return ak47_ammo;
			break;
			
			case 2:
				return mac11_ammo;
			break;
			
			case 3:
				return type95_ammo;
			break;
			
			case 4:
				return mp5_ammo;
			break;
			
			case 5:
				return saw_ammo;
			break;
			
			case 6:
				return p90_ammo;
			break;
			
			default:
				Debug.Log("getremainingammo problem");
				return 0;
			break;
		}
	}
	
	//used to reload a gun
	public void Reload(int gunNumber) {
		// The clip takes at most its free space (cap minus clip) from reserve. With a cap of 30, a
		// clip of 12 and a reserve of 50, the free space is 18, so the reserve drops to 32 and the
		// clip reaches 30. With a reserve of 10, the clip becomes 22 and the reserve 0. A reserve
		// equal to the free space takes the else branch and gives the same full clip.
		switch(gunNumber) {
			case 0:
				if(glock_ammo > GunConstants.GLOCK_CAP - glockClip) {
					glock_ammo -= (GunConstants.GLOCK_CAP - glockClip);
					glockClip = GunConstants.GLOCK_CAP;
				} else {
					glockClip = glockClip + glock_ammo;
					glock_ammo = 0;
				}
			break;
			
			// Each remaining case repeats the glock logic with its own cap constant and fields.
			case 1:
				if(ak47_ammo > GunConstants.AK_CAP - ak47Clip) {
					ak47_ammo -= (GunConstants.AK_CAP - ak47Clip);
					ak47Clip = GunConstants.AK_CAP;
				} else {
					ak47Clip = ak47Clip + ak47_ammo;
					ak47_ammo = 0;
				}
			break;
			
			case 2:
				if(mac11_ammo > GunConstants.MAC11_CAP - mac11Clip) {
					mac11_ammo -= (GunConstants.MAC11_CAP - mac11Clip);
					mac11Clip = GunConstants.MAC11_CAP;
				} else {
					mac11Clip = mac11Clip + mac11_ammo;
					mac11_ammo = 0;
				}
			break;
			
			case 3:
				if(type95_ammo > GunConstants.TYPE95_CAP - type95Clip) {
					type95_ammo -= (GunConstants.TYPE95_CAP - type95Clip);
					type95Clip = GunConstants.TYPE95_CAP;
				} else {
					type95Clip = type95Clip + type95_ammo;
					type95_ammo = 0;
				}
			break;
			
			case 4:
				if(mp5_ammo > GunConstants.MP5_CAP - mp5Clip) {
					mp5_ammo -= (GunConstants.MP5_CAP - mp5Clip);
					mp5Clip = GunConstants.MP5_CAP;
				} else {
					mp5Clip = mp5Clip + mp5_ammo;
					mp5_ammo = 0;
				}
			break;
			
			case 5:
				if(saw_ammo > GunConstants.SAW_CAP - sawClip) {
					saw_ammo -= (GunConstants.SAW_CAP - sawClip);
					sawClip = GunConstants.SAW_CAP;
				} else {
					sawClip = sawClip + saw_ammo;
					saw_ammo = 0;
				}
			break;
			
			case 6:
				if(p90_ammo > GunConstants.P90_CAP - p90Clip) {
					p90_ammo -= (GunConstants.P90_CAP - p90Clip);
					p90Clip = GunConstants.P90_CAP;
				} else {
					p90Clip = p90Clip + p90_ammo;
					p90_ammo = 0;
				}
			break;
			
			default:
				Debug.Log("problem");
			break;
			
		}
	}
	
	//put ammo back into inventory at level completion
	public void PutAmmoBack() {
		// Each clip is added to its reserve before the clips are zeroed; reversing the order would
		// drop the loaded rounds. After this, a Save includes them.
		glock_ammo = glock_ammo + glockClip;
		ak47_ammo = ak47_ammo + ak47Clip;
		mac11_ammo = mac11_ammo + mac11Clip;
		type95_ammo = type95_ammo + type95Clip;
		mp5_ammo = mp5_ammo + mp5Clip;
		saw_ammo = saw_ammo + sawClip;
		p90_ammo = p90_ammo + p90Clip;
		glockClip = 0;
		ak47Clip = 0;
		mac11Clip = 0;
		type95Clip = 0;
		mp5Clip = 0;
		sawClip = 0;
		p90Clip = 0;
	}
	
	//returns the power of each gun
	public float GetPower(int gunNumber) {
		// Power values come from GunConstants, and an unknown gun gives 0.
		switch(gunNumber) {
			case 0:
				return GunConstants.GLOCK_POWER;
			break;
			
			case 1:
				return GunConstants.AK_POWER;
			break;
			
			case 2:
				return GunConstants.MAC11_POWER;
			break;
			
			case 3:
				return GunConstants.TYPE95_POWER;
			break;
			
			case 4:
				return GunConstants.MP5_POWER;
				break;
			
			case 5:
				return GunConstants.SAW_POWER;
			break;
			
			case 6:
				return GunConstants.P90_POWER;
			break;
			
			default:
				return 0;
			break;
		}
	}
	
	//used to purchase ammo for each gun
	public void PurchaseAmmo(int gunNumber) {
		// One purchase adds a full clip's worth, the gun's cap, to its reserve.
		switch(gunNumber) {
			case 0:
				glock_ammo = glock_ammo + GunConstants.GLOCK_CAP;
			break;
			
			case 1:
				ak47_ammo = ak47_ammo + GunConstants.AK_CAP;
			break;
			
			case 2:
				mac11_ammo = mac11_ammo + GunConstants.MAC11_CAP;
			break;
			
			case 3:
				type95_ammo = type95_ammo + GunConstants.TYPE95_CAP;
			break;
			
			case 4:
				mp5_ammo = mp5_ammo + GunConstants.MP5_CAP;
				break;
				
			case 5:
				saw_ammo = saw_ammo + GunConstants.SAW_CAP;
			break;
			
			case 6:
				p90_ammo = p90_ammo + GunConstants.P90_CAP;
			break;
			
			default:
				Debug.Log("error purchasing ammo");
			break;
		}
		
		// The purchase is saved at once, and the save still runs after the default case leaves
		// every count unchanged.
		Save();
	}
	
	//returns the cost of each ammo
	public int GetAmmoPrice(int gunNumber) {
		// Prices are hard-coded here rather than read from GunConstants, and the default returns
		// 5, not 0 as the other lookups do.
		switch(gunNumber) {
			case 0:
				return 10;
			
			case 1:
				return 75;
			
			case 2:
				return 25;
			
			case 3:
				return 100;
			
			case 4:
				return 35;
			
			case 5:
				return 500;
			
			case 6:
				return 250;
			
			default:
				return 5;
		}
	}
	
	//save player variables
	public void Save()
    {
        // File.Create replaces any existing file at this path, which Load reads back.
        FileStream file = File.Create(Application.persistentDataPath + "/playerAmmo.dat");
        AmmoData data = new AmmoData();
       
		//saving section
		data.glock_ammo = glock_ammo;
		data.ak47_ammo = ak47_ammo;
		data.mac11_ammo = mac11_ammo;
		data.type95_ammo = type95_ammo;
		data.mp5_ammo = mp5_ammo;
		data.saw_ammo = saw_ammo;
		data.p90_ammo = p90_ammo;
		
		data.grenades = grenades;
		data.healthpacks = healthpacks;
		
		data.hasAk47 = hasAk47;
		data.hasMac11 = hasMac11;
		data.hasType95 = hasType95;
		data.hasMp5 = hasMp5;
		data.hasSaw = hasSaw;
		data.hasP90 = hasP90;

        // WriteData fixes the byte order. Flush comes before Close so that buffered bytes reach
        // the file.
        BinaryWriter writer = new BinaryWriter(file);
        WriteData(writer, data);
        writer.Flush();
        file.Close();
        Debug.Log("ammo saved");
    }
 
	//load player saved variables
	public void Load()
    {
        // With no save file, every field keeps its serialized or inspector value.
        if (File.Exists(Application.persistentDataPath + "/playerAmmo.dat"))
        {
            FileStream file = File.Open(Application.persistentDataPath + "/playerAmmo.dat", FileMode.Open);
            // ReadData must read the same types in the same order that WriteData wrote them. A
            // file shorter than expected makes BinaryReader throw EndOfStreamException.
            AmmoData data = ReadData(new BinaryReader(file));
            file.Close();
			
			//loading section
			glock_ammo = data.glock_ammo;
			ak47_ammo = data.ak47_ammo;
			mac11_ammo = data.mac11_ammo;
			type95_ammo = data.type95_ammo;
			mp5_ammo = data.mp5_ammo;
			saw_ammo = data.saw_ammo;
			p90_ammo = data.p90_ammo;
			
			grenades = data.grenades;
			healthpacks = data.healthpacks;
			
			hasAk47 = data.hasAk47;
			hasMac11 = data.hasMac11;
			hasType95 = data.hasType95;
			hasMp5 = data.hasMp5;
			hasSaw = data.hasSaw;
			hasP90 = data.hasP90;
        }
    }
	
	//writes the saved variables field by field
	private static void WriteData(BinaryWriter writer, AmmoData data) {
		// BinaryWriter stores each int as 4 little-endian bytes and each bool as 1 byte, so a file
		// is nine ints plus six bools: 36 + 6 = 42 bytes.
		writer.Write(data.glock_ammo);
		writer.Write(data.ak47_ammo);
		writer.Write(data.mac11_ammo);
		writer.Write(data.type95_ammo);
		writer.Write(data.mp5_ammo);
		writer.Write(data.saw_ammo);
		writer.Write(data.p90_ammo);
		writer.Write(data.grenades);
		writer.Write(data.healthpacks);
		writer.Write(data.hasAk47);
		writer.Write(data.hasMac11);
		writer.Write(data.hasType95);
		writer.Write(data.hasMp5);
		writer.Write(data.hasSaw);
		writer.Write(data.hasP90);
	}
	
	//reads the saved variables in the order they were written
	private static AmmoData ReadData(BinaryReader reader) {
		// The reads mirror WriteData one for one: nine ReadInt32 calls, then six ReadBoolean
		// calls.
		AmmoData data = new AmmoData();
		data.glock_ammo = reader.ReadInt32();
		data.ak47_ammo = reader.ReadInt32();
		data.mac11_ammo = reader.ReadInt32();
		data.type95_ammo = reader.ReadInt32();
		data.mp5_ammo = reader.ReadInt32();
		data.saw_ammo = reader.ReadInt32();
		data.p90_ammo = reader.ReadInt32();
		data.grenades = reader.ReadInt32();
		data.healthpacks = reader.ReadInt32();
		data.hasAk47 = reader.ReadBoolean();
		data.hasMac11 = reader.ReadBoolean();
		data.hasType95 = reader.ReadBoolean();
		data.hasMp5 = reader.ReadBoolean();
		data.hasSaw = reader.ReadBoolean();
		data.hasP90 = reader.ReadBoolean();
		return data;
	}
}
/// <summary>
/// Plain carrier for the saved fields, copied to and from AmmoManager and written field by field,
/// with no clip counts.
/// </summary>
[Serializable]
class AmmoData 
{
	public int glock_ammo;
	public int ak47_ammo;
	public int mac11_ammo;
	public int type95_ammo;
	public int mp5_ammo;
	public int saw_ammo;
	public int p90_ammo;
	
	public int grenades;
	public int healthpacks;
	
	public bool hasAk47;
	public bool hasMac11;
	public bool hasType95;
	public bool hasMp5;
	public bool hasSaw;
	public bool hasP90;
}
