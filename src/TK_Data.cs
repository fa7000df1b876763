using System.Collections.Generic;

// The demo's data: the twelve kinds of tank, the eight upgrades and the gold a new player starts with.
public static class TK_Data
{
	public static int startGold = 1000;

	// name key, armor, speed, reload time, shells, resupply time, fuel, gold
	public static Dictionary<string, TankInfo> tankInfoTable = new Dictionary<string, TankInfo>
	{
		{ "TANK0", new TankInfo("ST1000", 100, 8f, 1.5f, 10, 6f, 100f, 50) },
		{ "TANK1", new TankInfo("ST1001", 120, 7.5f, 1.6f, 12, 6f, 110f, 60) },
		{ "TANK2", new TankInfo("ST1002", 140, 7f, 1.7f, 12, 7f, 120f, 70) },
		{ "TANK3", new TankInfo("ST1003", 150, 7f, 1.5f, 14, 7f, 130f, 80) },
		{ "TANK4", new TankInfo("ST1004", 170, 6.5f, 1.8f, 14, 8f, 140f, 90) },
		{ "TANK5", new TankInfo("ST1005", 180, 6.5f, 1.4f, 16, 8f, 150f, 100) },
		{ "TANK6", new TankInfo("ST1006", 200, 6f, 2f, 16, 9f, 160f, 110) },
		{ "TANK7", new TankInfo("ST1007", 210, 7.5f, 1.6f, 18, 9f, 170f, 120) },
		{ "TANK8", new TankInfo("ST1008", 230, 5.5f, 2.2f, 18, 10f, 180f, 130) },
		{ "TANK9", new TankInfo("ST1009", 250, 5f, 2.4f, 20, 10f, 190f, 140) },
		{ "TANK10", new TankInfo("ST1010", 280, 4.5f, 2.6f, 20, 11f, 200f, 150) },
		{ "TANK11", new TankInfo("ST1011", 300, 4f, 2.8f, 22, 12f, 220f, 160) }
	};

	// the cost of each level
	public static Dictionary<string, UpgradeInfo> upgradeInfoTable = new Dictionary<string, UpgradeInfo>
	{
		{ "SHELL", new UpgradeInfo(100, 200, 300, 400, 500) },
		{ "RELOAD", new UpgradeInfo(150, 300, 450, 600, 750) },
		{ "HAWKEYE", new UpgradeInfo(50, 100, 150, 200, 250, 300, 350, 400, 450, 500) },
		{ "ENGINE", new UpgradeInfo(120, 240, 360, 480, 600) },
		{ "ARMOR", new UpgradeInfo(150, 300, 450, 600, 750) },
		{ "FUEL", new UpgradeInfo(80, 160, 240, 320, 400) },
		{ "MAGNET", new UpgradeInfo(40, 80, 120, 160, 200, 240, 280, 320, 360, 400) },
		{ "GREASE", new UpgradeInfo(40, 80, 120, 160, 200, 240, 280, 320, 360, 400) }
	};
}
