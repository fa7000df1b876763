/*
 * Spawns test tanks at x 100, away from the SimpleDemo's own tanks, and logs each callback as "id
 * event object param". It then steps the engine frame by frame to check firing, ammo, fuel, kills,
 * collisions and item pickup. Count matches log lines by their prefix.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The rules of TK_TankCtl and TK_ItemCtl, on tanks spawned apart from the SimpleDemo's own.
public class TankRulesTest : Play
{
    private List<string> events = new List<string>();
    private TK_Manager manager;

    public TankRulesTest()
    {
        Run("SimpleDemo", "wait 1");
        manager = Find<TK_Manager>("TankKitManager");
    }

    private TK_TankCtl Spawn(string tankID, float z)
    {
        TK_TankCtl tank = manager.SpawnTank(tankID, tankID, "TANK0", new Vector3(100, 0, z), Quaternion.identity);
        tank.CallBackFunction = (eid, tkCtl, go, param) => events.Add(tkCtl.tankID + " " + eid + " " + go.name + " " + param);
        return tank;
    }

    private static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Step();
    }

    private int Count(string start)
    {
        return events.FindAll(e => e.StartsWith(start)).Count;
    }

    [Fact]
    public void ReadyToFireAfterTheReload()
    {
        TK_TankCtl tank = Spawn("A", 0);
        tank.Fire();
        tank.Fire();
        Assert.Equal(9, tank.currentShellCount);
        Assert.Equal(1.5f, tank.GetReloadTime(), 2);
        // After the first shot, 73 frames do not finish the 1.5 reload, so this fire is refused.
        // Three more frames end the reload and raise OnReadyToFire once.
        Frames(73);
        tank.Fire();
        Assert.Equal(9, tank.currentShellCount);
        Assert.Equal(0, Count("A OnReadyToFire"));
        Frames(3);
        Assert.Equal(1, Count("A OnReadyToFire"));
        Assert.Equal(0f, tank.GetReloadTime());
        tank.Fire();
        Assert.Equal(8, tank.currentShellCount);
    }

    [Fact]
    public void TheLastShellIsOutOfAmmoUntilTheResupply()
    {
        TK_TankCtl tank = Spawn("A", 0);
        tank.currentShellCount = 1;
        tank.Fire();
        Assert.Equal(1, Count("A OnOutOfAmmo"));
        // Once the last shell is spent, firing does nothing and no ready event comes. The shells
        // refill to capacity, with one ready event, only after 310 frames in all.
        Frames(100);
        tank.Fire();
        Assert.Equal(0, tank.currentShellCount);
        Assert.Equal(0, Count("A OnReadyToFire"));
        Frames(210);
        Assert.Equal(tank.shellCapacity, tank.currentShellCount);
        Assert.Equal(1, Count("A OnReadyToFire"));
    }

    [Fact]
    public void OutOfGasOnceAndNoMoreDriving()
    {
        TK_TankCtl tank = Spawn("A", 0);
        // Half a unit of fuel carries the tank about 2.6 along z. After that, neither a gear nor a
        // move target moves it, and OnOutOfGas is raised once.
        tank.currentFuel = 0.5f;
        tank.SetGear(1);
        Frames(50);
        Assert.InRange(tank.transform.position.z, 2.4f, 2.8f);
        Assert.Equal(0f, tank.currentFuel);
        tank.SetGear(1);
        tank.SetMoveTarget(new Vector3(100, 0, 50));
        Frames(20);
        Assert.InRange(tank.transform.position.z, 2.4f, 2.8f);
        Assert.Equal(1, Count("A OnOutOfGas"));
    }

    [Fact]
    public void AKillSaysOnByeOnceThenNothingAndGoesAfterEightSeconds()
    {
        TK_TankCtl shooter = Spawn("A", 0), target = Spawn("B", 15);
        target.currentArmor = 30;
        shooter.Fire();
        Frames(80);
        shooter.Fire();
        while (target.currentArmor > 0) Frames(1);
        int bye = events.Count;
        Frames(80);
        shooter.Fire();
        Frames(290);
        Assert.Equal(2, Count("B OnHit A A hit B for 20"));
        Assert.Equal("B OnBye B B", events[bye - 1]);
        Assert.Equal(1, Count("B OnBye"));
        Assert.DoesNotContain(events.GetRange(bye, events.Count - bye), e => e.StartsWith("B ") || e.StartsWith("A OnDetectTank"));
        // The dead tank still exists 370 frames after the kill and is gone 35 frames later;
        // Unity's bool conversion is false once the object is destroyed.
        Assert.True(target);
        Frames(35);
        Assert.False(target);
    }

    [Fact]
    public void ATankIsBlockedByAnotherAndDetectsItOnceASecond()
    {
        TK_TankCtl driver = Spawn("A", 0);
        Spawn("B", 8);
        Spawn("Far", 60);
        driver.SetGear(1);
        Frames(75);
        // B at z 8 stops A near z 3, while Far at z 60 is never detected.
        Assert.InRange(driver.transform.position.z, 2.8f, 3.1f);
        Assert.Equal(1, Count("A OnCollision B"));
        Assert.Equal(2, Count("A OnDetectTank B"));
        Assert.Equal(0, Count("A OnDetectTank Far"));
    }

    [Fact]
    public void AnItemComesFromWithinTheMagnetAndGivesItsGold()
    {
        TK_TankCtl tank = Spawn("A", 0);
        TK_ItemCtl item = new GameObject("Item").AddComponent<TK_ItemCtl>();
        item.transform.position = new Vector3(100, 3, 12);
        item.gold = 77;
        item.target = tank.transform;
        // The item is about 12.4 from the tank, so it stays put while the magnet radius is
        // smaller. At 15 it moves in and is destroyed, and its 77 gold shows in OnGetItem.
        Frames(20);
        Assert.Equal(new Vector3(100, 3, 12), item.transform.position);
        tank.magnetRadius = 15;
        Frames(100);
        Assert.False(item);
        Assert.Contains("A OnGetItem Item Item;77", events);
    }
}
