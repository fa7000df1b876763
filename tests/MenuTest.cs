/*
 * Clicks each menu button by its label in a fresh Menu scene, then checks that the expected scene
 * loads with a TankKitManager.
 */
using UnityEngine;
using Xunit;

public class MenuTest : Play
{
    [Fact]
    public void EachButtonLoadsItsScene()
    {
        // Each row pairs a button label, spelled as on screen, with the scene it loads.
        string[,] buttons = {
            { "Simple Demo", "SimpleDemo" }, { "Auto Dirve", "AutoDDemo" }, { "Manual Drive", "ManualDDemo" },
            { "Upgrade & Setting", "Setting" }, { "Bypass Demo", "BypassGuideDemo" },
            { "Waypoint Demo", "WaypointGuideDemo" }, { "NavMesh Demo", "NavMeshDemo" } };
        for (int i = 0; i < buttons.GetLength(0); i++)
        {
            Run("Menu", "wait 1;button " + buttons[i, 0]);
            Assert.Equal(buttons[i, 1], Application.loadedLevelName);
            Assert.NotNull(GameObject.Find("TankKitManager"));
        }
    }
}
