/*
 * Keeps lifetime player stats in one persistent object and stores them in playerStats.dat under
 * the persistent data path. Awake keeps the first instance across scene loads, destroys later
 * copies, and loads the file. Save overwrites the file with a marker followed by the fields in a
 * fixed binary order, which Load reads back in the same order.
 */
using UnityEngine;
using System.IO;

public class StatManager : MonoBehaviour 
{
	private const int STATS_FORMAT_MARKER = 0x53544154;
	/// <summary>
	/// The marker and three Int32 fields take 4 bytes each, and the Boolean takes 1 byte, giving
	/// the 17 bytes Save writes.
	/// </summary>
	private const int STATS_RECORD_LENGTH = 17;
	
	public static StatManager stat_manager;
	
	public int totalKills;
	public int totalHeadshots;
	public int lastLevelCompleted;
	public bool hideAds;
	
	
	void Awake()
	{
		if (stat_manager == null)
		{
			DontDestroyOnLoad(gameObject);
			stat_manager = this;
		}
		else
		{
			Destroy(gameObject);
		}
		Load();
	}
	
	public void Save()
	{
		// File.Create truncates any existing file before writing.
		FileStream file = File.Create (Application.persistentDataPath + "/playerStats.dat");
		
		StatData stats = new StatData();
		stats.totalKills = totalKills;
		stats.totalHeadshots = totalHeadshots;
		stats.lastLevelCompleted = lastLevelCompleted;
		stats.hideAds = hideAds;
		BinaryWriter writer = new BinaryWriter(file);
		writer.Write(STATS_FORMAT_MARKER);
		writer.Write(stats.totalKills);
		writer.Write(stats.totalHeadshots);
		writer.Write(stats.lastLevelCompleted);
		writer.Write(stats.hideAds);
		writer.Close();
		Debug.Log("stats saved.");
	}
	
	public void Load()
	{
		if (File.Exists(Application.persistentDataPath + "/playerStats.dat"))
		{
			FileStream file = File.Open(Application.persistentDataPath + "/playerStats.dat", FileMode.Open);
			BinaryReader reader = new BinaryReader(file);
			StatData stats = null;
			// A shorter file or a wrong marker leaves the fields at their current values, so the
			// record is applied only if it is complete.
			if (file.Length >= STATS_RECORD_LENGTH && reader.ReadInt32() == STATS_FORMAT_MARKER)
			{
				stats = new StatData();
				stats.totalKills = reader.ReadInt32();
				stats.totalHeadshots = reader.ReadInt32();
				stats.lastLevelCompleted = reader.ReadInt32();
				stats.hideAds = reader.ReadBoolean();
			}
			reader.Close();
			
			if (stats != null)
			{
				totalKills = stats.totalKills;
				totalHeadshots = stats.totalHeadshots;
				lastLevelCompleted = stats.lastLevelCompleted;
				hideAds = stats.hideAds;
			}
		}
	}
}

/// <summary>
/// Carries the four fields between the component and the file; BinaryWriter writes and reads them
/// one by one, not through a serializer.
/// </summary>
[System.Serializable]
class StatData 
{
	public int totalKills;
	public int totalHeadshots;
	public int lastLevelCompleted;
	public bool hideAds;
}
