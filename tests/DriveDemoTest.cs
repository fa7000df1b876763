/*
 * Plays the demo scenes driven by held keys, clicks and on-screen buttons through the Play base's
 * Run scripts, and checks tank positions and headings, shell counts, spawned objects, event text
 * in the output and the level loaded. Where a test calls Run with only a script, it goes on in the
 * scene already loaded.
 */
using UnityEngine;
using Xunit;

// The demos driven by keys and clicks: SimpleDemo, the tutorials and the flow text.
public class DriveDemoTest : Play
{
    [Fact]
    public void SimpleDemoDrivesFiresOncePerReloadAndGoesToMenu()
    {
        Run("SimpleDemo", "wait 1");
        TK_TankCtl tank = Find<TK_TankCtl>("PlayerTank");
        Run("key W 50");
        // The int argument is a decimal precision: both values are rounded to one place before
        // they are compared.
        Assert.Equal(-8f, tank.transform.position.z, 1);
        Run("key Space 10");
        // Holding fire for 10 steps uses exactly one shell, so a second shot must wait for the
        // reload.
        Assert.Equal(tank.shellCapacity - 1, tank.currentShellCount);
        Assert.NotNull(GameObject.Find("Shell"));
        Run("button Goto Menu");
        Assert.Equal("Menu", Application.loadedLevelName);
    }

    [Fact]
    public void Tutorial1DrivesBackAndTurns()
    {
        Run("Tutorial_1", "wait 1;key S 25;key A 50");
        TK_TankCtl tank = Find<TK_TankCtl>("PlayerTank");
        Assert.Equal(4f, tank.transform.position.z, 1);
        // eulerAngles returns yaw between 0 and 360, so a left turn is checked as 120, not as a
        // negative angle.
        Assert.Equal(120f, tank.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void Tutorial2SpawnsAnEnemyWhereTheGroundIsRightClicked()
    {
        string output = Run("Tutorial_2", "wait 1;click 1 512 700;wait 2");
        Vector3 enemy = GameObject.Find("EnemyTank").transform.position;
        Assert.Equal(0f, enemy.x, 1);
        Assert.Equal(14.25f, enemy.z, 0.01f);
        Assert.Contains("Tank OnHello : EnemyTank", output);
    }

    [Fact]
    public void Tutorial3MovesToTheClickAndHitsAnEnemyInRange()
    {
        string output = Run("Tutorial_3", "wait 1;click 0 700 384;wait 150");
        TK_TankCtl player = Find<TK_TankCtl>("PlayerTank");
        // Precision 0 rounds both values to whole numbers, so this checks x only coarsely.
        Assert.Equal(8.5f, player.transform.position.x, 0);
        Assert.Equal(0f, Vector3.Distance(new Vector3(8.48f, 3, 0), GameObject.Find("Cube").transform.position), 0.01f);
        Assert.Contains("Tank OnMoveDone : PlayerTank", output);
        output = Run("click 1 700 700;wait 200");
        TK_TankCtl enemy = Find<TK_TankCtl>("EnemyTank");
        // Assert.Same checks that the right click set the enemy's own Transform as the aim target,
        // not just an equal value.
        Assert.Same(enemy.transform, player.aimTarget);
        Assert.True(enemy.currentArmor < enemy.maxArmor);
        Assert.Contains("Tank OnHit : EnemyTank hit by PlayerTank", output);
    }

    [Fact]
    public void FlowTextFollowsItsTank()
    {
        Run("Tutorial_3", "wait 1;key W 50");
        Transform tank = GameObject.Find("PlayerTank").transform;
        Assert.Equal(-8f, tank.position.z, 1);
        // Compared with the stub's tolerant Vector3 ==, the text must sit 4 units above the tank
        // after it has moved.
        Assert.Equal(tank.position + new Vector3(0, 4, 0), GameObject.Find("PlayerTankText").transform.position);
        Assert.Equal("100/100", Find<TextMesh>("PlayerTankText").text);
    }
}
