/*
 * Drives the player tank with scripted input in the manual scene, then checks how the Setting
 * screen switches tanks and buys upgrades against the saved PlayerPrefs values. Each script passed
 * to Run separates its steps with semicolons. The tests read back scene objects, the loaded level
 * name or the printed screen dump.
 */
using UnityEngine;
using Xunit;

// The manual drive and the Upgrade & Setting screen.
public class ManualAndSettingTest : Play
{
    [Fact]
    public void ManualDriveDrivesAimsFiresAndQuitsToSetting()
    {
        // Holding Vertical moves the tank forward along z, Mouse X turns the turret, and Space
        // fires, so the checks below expect one shell spent and a positive turret yaw.
        Run("ManualDDemo", "wait 1;axis Vertical 1 50;axis Mouse X 1 20;key Space 20");
        TK_TankCtl player = Find<TK_TankCtl>("PlayerTank");
        Assert.InRange(player.transform.position.z, 7.5f, 8.1f);
        Assert.Equal(player.shellCapacity - 1, player.currentShellCount);
        Assert.Equal("612/576", Find<TextMesh>("Text").text);
        Assert.Equal((int)player.currentFuel + "/100", Find<TextMesh>("fuel").text);
        Assert.True(player.turret.eulerAngles.y > 5);
        // Escape leaves the scene only after a delay: the level is still ManualDDemo after 360
        // frames and is Setting only after 10 more.
        Run("key Escape 1;wait 360");
        Assert.Equal("ManualDDemo", Application.loadedLevelName);
        Run("wait 10");
        Assert.Equal("Setting", Application.loadedLevelName);
    }

    [Fact]
    public void SettingSavesTheNextTankAndBuysItsUpgrade()
    {
        // Next moves the saved choice from TANK0 to TANK1, and SHELL buys one level, so the gold
        // and cost lines are read from the screen dump.
        string screen = Run("Setting", "wait 1;button Next;wait 1;button SHELL;wait 1;show");
        Assert.Equal("TANK1", PlayerPrefs.GetString("myTankID"));
        Assert.Contains("text gold: 900\ntext nameTank: Ranger\n", screen);
        Assert.Contains("text shellT: 1\ntext shellTCost: $200\n", screen);
        Assert.Equal(1, new UserUpgradeInfo { id = "TANK1" }.GetUpgradeValByKey("SHELL"));
    }

    [Fact]
    public void NoPurchaseAtMaxOrWithLessGoldThanTheCostAndBackWrapsToTheLast()
    {
        PlayerPrefs.SetInt("START", 1);
        PlayerPrefs.SetString("myTankID", "TANK0");
        UserUpgradeInfo info = new UserUpgradeInfo { id = "TANK0" };
        info.SetUpgradeValByKey("SHELL", 5);
        info.SetUpgradeValByKey("GOLD", 149);
        string screen = Run("Setting", "wait 1;button SHELL;wait 1;button RELOAD;wait 1;show");
        Assert.Equal(149, info.GetUpgradeValByKey("GOLD"));
        Assert.Equal(5, info.GetUpgradeValByKey("SHELL"));
        Assert.Equal(0, info.GetUpgradeValByKey("RELOAD"));
        Assert.Contains("text shellTCost: max", screen);
        Run("button Back;wait 1");
        Assert.Equal("TANK11", PlayerPrefs.GetString("myTankID"));
    }
}
