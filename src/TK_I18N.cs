using System.Collections.Generic;

// The demo's strings: local ones belong to a demo's own screen, global ones are shared by every
// screen. A key with no string is shown as it is.
public class TK_I18N
{
	public Dictionary<string, string> localStrings = new Dictionary<string, string>
	{
		{ "ST0000", "Auto Drive Demo" },
		{ "ST0001", "Ready to fire" },
		{ "ST0002", "Reloading... {0:0.0} s" },
		{ "ST0003", "Fuel {0:0}/{1:0}  Shell {2}/{3}" }
	};

	// ST2001 takes armor, ARMOR level, speed, ENGINE level, reload time, RELOAD level, SHELL level,
	// shells, resupply time, fuel, FUEL level and gold.
	public Dictionary<string, string> globalStrings = new Dictionary<string, string>
	{
		{ "ST2001", "Armor {0} +{1}  Speed {2} +{3}  Reload {4}s -{5}  Shell {7} +{6}  Resupply {8}s  Fuel {9} +{10}  Gold {11}" },
		{ "ST1000", "Scout" },
		{ "ST1001", "Ranger" },
		{ "ST1002", "Hunter" },
		{ "ST1003", "Lancer" },
		{ "ST1004", "Guardian" },
		{ "ST1005", "Striker" },
		{ "ST1006", "Warden" },
		{ "ST1007", "Raider" },
		{ "ST1008", "Sentinel" },
		{ "ST1009", "Crusher" },
		{ "ST1010", "Titan" },
		{ "ST1011", "Goliath" }
	};

	public virtual string GetLocalString(string key)
	{
		return localStrings.ContainsKey(key) ? localStrings[key] : key;
	}

	public virtual string GetGlobalString(string key)
	{
		return globalStrings.ContainsKey(key) ? globalStrings[key] : key;
	}
}
