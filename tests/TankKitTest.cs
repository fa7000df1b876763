/*
 * Checks three things: upgrade levels are saved per tank while gold is shared, the manager applies
 * those levels to a spawned tank, and safe-spawn clicks in two scenes accept or refuse a position.
 * Every test runs on its own temporary saved data.
 */
using UnityEngine;
using Xunit;

// The saved upgrades and the manager's spawns.
public class TankKitTest : Play
{
    /// <summary>
    /// Every stat key is raised together to level 1. GOLD is left out because it is shared across
    /// tanks.
    /// </summary>
    private static readonly string[] upgrades = { "SHELL", "RELOAD", "HAWKEYE", "ENGINE", "ARMOR", "FUEL", "MAGNET", "GREASE" };

    [Fact]
    public void UpgradesAreSavedForEachTankGoldIsSharedAndResetKeepsOtherKeys()
    {
        PlayerPrefs.SetInt("START", 1);
        PlayerPrefs.SetString("myTankID", "TANK3");
        UserUpgradeInfo info = new UserUpgradeInfo { id = "TANK3" };
        info.SetUpgradeValByKey("ARMOR", 2);
        info.SetUpgradeValByKey("GOLD", 500);
        // An instance without an id takes it from the saved myTankID, so it reads the TANK3
        // upgrades written through info.
        UserUpgradeInfo saved = new UserUpgradeInfo();
        saved.LoadUpgradeInfo();
        Assert.Equal(2, saved.GetUpgradeValByKey("ARMOR"));
        UserUpgradeInfo other = new UserUpgradeInfo { id = "TANK5" };
        Assert.Equal(0, other.GetUpgradeValByKey("ARMOR"));
        // Gold written under TANK3 reads back under TANK5, but ARMOR does not carry over.
        Assert.Equal(500, other.GetUpgradeValByKey("GOLD"));
        other.ResetAllData();
        Assert.Equal(0, saved.GetUpgradeValByKey("ARMOR"));
        Assert.Equal(1000, saved.GetUpgradeValByKey("GOLD"));
        Assert.Equal(1, PlayerPrefs.GetInt("START"));
        Assert.Equal("TANK3", PlayerPrefs.GetString("myTankID"));
    }

    [Fact]
    public void UpgradesRaiseTheStatsOfASpawnedTank()
    {
        Run("SimpleDemo", "wait 1");
        TK_Manager manager = Find<TK_Manager>("TankKitManager");
        UserUpgradeInfo info = new UserUpgradeInfo { id = "TANK0" };
        foreach (string key in upgrades) info.SetUpgradeValByKey(key, 1);
        TK_TankCtl plain = manager.SpawnTank("Plain", "A", "TANK0", new Vector3(50, 0, 0), Quaternion.identity);
        TK_TankCtl upgraded = manager.SpawnTank("Upgraded", "A", "TANK0", new Vector3(-50, 0, 0), Quaternion.identity);
        // Only the second tank gets the upgrades, so plain is the baseline. Level 1 takes armor
        // from 100 to 120, shells to 12 and fuel to 110.
        manager.ApplyUpgradeInfo(info, upgraded);
        Assert.Equal(100, plain.maxArmor);
        Assert.Equal(120, upgraded.currentArmor);
        Assert.Equal(120, upgraded.maxArmor);
        Assert.True(upgraded.maxSpeed > plain.maxSpeed);
        Assert.True(upgraded.reloadTime < plain.reloadTime);
        Assert.Equal(12, upgraded.currentShellCount);
        Assert.Equal(12, upgraded.shellCapacity);
        Assert.Equal(110f, upgraded.currentFuel, 0.01f);
        Assert.True(upgraded.hawkeyeRadius > plain.hawkeyeRadius);
        Assert.True(upgraded.magnetRadius > plain.magnetRadius);
        Assert.True(upgraded.turnSpeed > plain.turnSpeed);
    }

    [Fact]
    public void SafeSpawnRefusesAPointBesideATankInBothCallForms()
    {
        // AutoDDemo answers through an ICallable, NavMeshDemo through a method.
        foreach (string scene in new[] { "AutoDDemo", "NavMeshDemo" })
        {
            // The first click lands beside an existing tank and the second on open ground, so the
            // count stays at 5 and then becomes 6.
            string output = Run(scene, "wait 1;click 1 530 400");
            Assert.Contains("Can't spawn that position. It's not safe", output);
            Assert.Equal(5, Object.FindObjectsOfType(typeof(TK_TankCtl)).Length);
            output = Run("click 1 512 700");
            Assert.Contains("spawn tank on that position. It's safe", output);
            Assert.Equal(6, Object.FindObjectsOfType(typeof(TK_TankCtl)).Length);
        }
    }
}
