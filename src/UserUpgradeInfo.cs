using System;
using UnityEngine;

// The player's saved gold and upgrade levels, read from and written to PlayerPrefs as they are used.
// GOLD is one total for every tank; the upgrade levels are kept for each tank id.
[Serializable]
public class UserUpgradeInfo
{
	public string id;

	// With no id given, the levels are those of the saved tank choice.
	public virtual void LoadUpgradeInfo()
	{
		if (string.IsNullOrEmpty(id))
		{
			id = PlayerPrefs.GetString("myTankID");
		}
		if (id == string.Empty)
		{
			id = "TANK0";
		}
	}

	public virtual int GetUpgradeValByKey(string key)
	{
		return PlayerPrefs.GetInt(PrefsKey(key));
	}

	public virtual void SetUpgradeValByKey(string key, int val)
	{
		PlayerPrefs.SetInt(PrefsKey(key), val);
	}

	// Brings back the start gold and level 0 of every upgrade of every tank; other keys stay.
	public virtual void ResetAllData()
	{
		PlayerPrefs.SetInt("GOLD", TK_Data.startGold);
		foreach (string tankID in TK_Data.tankInfoTable.Keys)
		{
			foreach (string upgradeID in TK_Data.upgradeInfoTable.Keys)
			{
				PlayerPrefs.SetInt(tankID + "_" + upgradeID, 0);
			}
		}
	}

	private string PrefsKey(string key)
	{
		return key == "GOLD" ? key : id + "_" + key;
	}
}
