/*
 * Runs each auto-drive demo scene through the Play base's Run with a script of steps (waits,
 * clicks, scroll-axis input, show), then checks the printed screen and the state of tanks fetched
 * from the scene. Several tests call Run again with only a script after reading or changing a
 * tank. They rely on those steps going on in the scene already loaded, so the tank objects they
 * hold stay live across the calls. The last test builds each log controller directly on a new
 * GameObject instead of loading a scene.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The auto drive demos: AutoDDemo, BypassGuideDemo, WaypointGuideDemo and NavMeshDemo.
public class AutoDriveTest : Play
{
    /// <summary>
    /// Vector3 == tolerates a difference of 1e-5, so this finds the enemy placed at that point;
    /// First throws, failing the test, if no enemy tank stands there.
    /// </summary>
    private static TK_TankCtl EnemyAt(float x, float z)
    {
        return UnityEngine.Object.FindObjectsOfType(typeof(TK_TankCtl)).Cast<TK_TankCtl>()
            .First(t => t.tankID == "EnemyTank" && t.transform.position == new Vector3(x, 0, z));
    }

    [Fact]
    public void AutoDriveShowsTheTankAndAKillPaysItsGold()
    {
        string screen = Run("AutoDDemo", "wait 1;show");
        Assert.Contains("label: Auto Drive Demo\nlabel: Scout\n"
            + "label: Armor 100 +0  Speed 8 +0  Reload 1.5s -0  Shell 10 +0  Resupply 6s  Fuel 100 +0  Gold 50\n"
            + "label: Fuel 100/100  Shell 10/10\nlabel: Ready to fire\n", screen);
        Assert.Contains(" Event : OnHello from PlayerTank", screen);
        TK_TankCtl player = Find<TK_TankCtl>("PlayerTank"), enemy = EnemyAt(30, 30);
        // The player gets far more armor than any demo sets, so it outlives the fight, and the
        // enemy gets 1, so any damage leaves it at the 0 that is checked afterwards.
        player.currentArmor = 100000;
        player.magnetRadius = 30;
        enemy.currentArmor = 1;
        Run("click 0 1024 768;wait 400");
        Assert.Equal(0, enemy.currentArmor);
        Assert.Equal(enemy.gold, PlayerPrefs.GetInt("GOLD"));
    }

    [Fact]
    public void BypassDemoWatchesFromHighUpWithAShorterPanel()
    {
        // The scroll input moves the main camera, whose printed position is then checked; the
        // panel in this demo also leaves out the title and the firing-status line.
        string screen = Run("BypassGuideDemo", "wait 1;axis Mouse ScrollWheel -1 3;show");
        Assert.DoesNotContain("Auto Drive Demo", screen);
        Assert.DoesNotContain("Ready to fire", screen);
        Assert.Contains("label: Scout\nlabel: Armor 100 +0", screen);
        Assert.Contains("object Main Camera [MainCamera] (0.0, 83.0, 0.0)", screen);
    }

    [Fact]
    public void WaypointDemoStopsATankThatDetectsAnEnemy()
    {
        Run("WaypointGuideDemo", "wait 1");
        TK_TankCtl player = Find<TK_TankCtl>("PlayerTank");
        player.currentArmor = 100000;
        Run("click 0 1024 768;wait 400");
        Vector3 stop = player.transform.position;
        // The stop is checked within a half-unit window rather than at one point, since it falls
        // wherever the step of the frame that ends the drive lands.
        Assert.InRange(Vector3.Distance(stop, new Vector3(30, 0, 30)), 24.5f, 25f);
        Run("wait 100");
        // Assert.Equal goes through the stub's tolerant Vector3 ==, so after 100 more frames the
        // tank must not have moved by more than 1e-5.
        Assert.Equal(stop, player.transform.position);
    }

    [Fact]
    public void NavMeshDemoDrivesByTheAgentWithNoMoveDone()
    {
        Run("NavMeshDemo", "wait 1;click 0 612 384;wait 300");
        Assert.Equal(0f, Vector3.Distance(new Vector3(14.59f, 0, 0), GameObject.Find("PlayerTank").transform.position), 0.01f);
        Assert.NotNull(Find<NavMeshAgent>("PlayerTank"));
        // Entries of the ring buffer can still be null, hence the null check before Contains.
        Assert.DoesNotContain(Find<TKD_NavMeshDemo>("TKD_NavMeshDemo").msgRingBuffer, m => m != null && m.Contains("OnMoveDone"));
    }

    [Fact]
    public void TheLogShowsTheNewest14OfMoreThan20Messages()
    {
        foreach (Type type in new[] { typeof(TKD_AutoDCtl), typeof(TKD_BypassGuideDemoCtl), typeof(TKD_WaypointGuideDemoCtl), typeof(TKD_NavMeshDemo), typeof(TKD_ManualDCtl) })
        {
            // dynamic is used because the five controllers are called through the same member
            // names without a common type shown here.
            dynamic ctl = new GameObject(type.Name).AddComponent(type);
            ctl.msgRingBuffer = new string[20];
            for (int i = 1; i <= 22; i++) ctl.PutMsg("m" + i);
            // A buffer of 20 gets 22 messages; Enumerable.Range(9, 14) yields 9 through 22, so
            // only m9 to m22 should be shown, each followed by a newline.
            Assert.Equal(string.Concat(Enumerable.Range(9, 14).Select(i => "m" + i + "\n")), ctl.displayBuffer);
        }
    }
}
