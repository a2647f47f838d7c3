/*
 * Runs xUnit tests that play the battle through Run and check the returned status text and the
 * console output. A new instance is made for each test, and its constructor resets the stub input,
 * captures the console and rebuilds the scene. Time.time is never reset, so the tests depend only
 * on relative waits.
 */
using System.Numerics;
using UnityEngine;
using Xunit;
using static Program;

// One class, since the scene is static.
public class BattleTests
{
    /// <summary>
    /// Collects everything written to the console, including clip names from PlayOneShot, for
    /// Printed to search.
    /// </summary>
    readonly System.IO.StringWriter output = new();

    public BattleTests()
    {
        (Input.horizontal, Cursor.lockState) = (0, CursorLockMode.None);
        System.Console.SetOut(output);
        Build();
    }

    /// <summary>
    /// Counts how many times the text occurs: "x A y A" splits into three parts, giving 2.
    /// </summary>
    int Printed(string line) => output.ToString().Split(line).Length - 1;

    [Fact]
    public void Sails()
    {
        Run("space");
        Assert.Contains("<1, 0.6, 0.6>", Run("wait 1"));
        Assert.Contains("<1, 0.2, 0.2>", Run("wait 8"));
        Assert.True(player.GetComponent<Rigidbody>().velocity.Length() < 0.01f);
        Run("space");
        Assert.Contains("<1, 1, 1>", Run("wait 2"));
    }

    [Fact]
    public void Steering()
    {
        var rig = player.GetComponent<Rigidbody>();
        Run("right");
        Assert.InRange(rig.angularVelocity.Y, 0.01f, 0.1f);
        Assert.Contains("heading <0.5", Run("wait 2"));
        Run("space");
        var turning = rig.angularVelocity;
        Run("left");
        Assert.Equal(turning, rig.angularVelocity);
    }

    [Fact]
    public void GunsAndReload()
    {
        // Send skips behaviours whose object is not in the scene list, so the enemy neither moves
        // nor fires.
        Engine.scene.Remove(enemy);
        Run("mouse 0");
        // The last object in the list is the most recently spawned one, here a bullet heading
        // toward −X.
        Assert.True(Engine.scene[^1].GetComponent<Rigidbody>().velocity.X < -50);
        Assert.Equal(CursorLockMode.Confined, Cursor.lockState);
        Assert.Contains("reloading", Run("wait 1.9"));
        Run("mouse 2");
        Assert.Equal(2, Printed("Cannon shot"));
        Assert.Contains("ready", Run("wait 0.1"));
        Run("mouse 2");
        Assert.Matches("reloading .* Bullet 3 ShootVFX 1", Run("wait 1.9"));
        Assert.Contains("Bullet 1 ShootVFX 0", Run("wait 7"));
    }

    [Fact]
    public void Island()
    {
        foreach (var tag in new[] { "rock", "island" })
        {
            Build();
            island.tag = tag;
            player.transform.position = island.transform.position;
            // One frame is enough, since the player sits at the island's centre.
            Run("wait 0");
        }
        Assert.Equal(1, Printed("island1"));
        // An empty list means the whole scene was unloaded, as Engine.Unload does.
        Assert.Empty(Engine.scene);
    }

    [Fact]
    public void Hits()
    {
        // Overlapping colliders touch on the very first frame.
        enemy.transform.position = player.transform.position;
        Assert.Matches("5/5 .* Boom 0", Run("wait 2.9"));
        Assert.Matches("4/5 .* Bullet 0 ShootVFX 1 Boom 1", Run("wait 0.4"));
        Assert.Matches("3/5 .* Boom 1", Run("wait 3"));
    }

    [Fact]
    public void Sinking()
    {
        var marker = enemy.transform.Find("EnnemyPosition");
        for (var i = 0; i < 3; i++)
        {
            Run("wait 2.1");
            Run("mouse 1");
        }
        Assert.Contains("Bullet 0", Run("wait 3"));
        Assert.Equal(1, Printed("Bloup !"));
        Assert.False(enemy.GetComponent<FollowBoat>().enabled);
        Assert.True(enemy.transform.position.Y < -1 && marker.position.Y == 0);
    }

    [Fact]
    public void Pursuit()
    {
        var station = player.transform.Find("Station");
        // The enemy should cover followSpeed × dt = 3 × 1/60 = 0.05 of the gap to the station in
        // one frame.
        var expected = Vector3.Lerp(enemy.transform.position, station.position, 3 * (1f / 60));
        Run("wait 0");
        Assert.Equal(expected, enemy.transform.position);
    }

    [Fact]
    public void EnemyFire()
    {
        Assert.Contains("Bullet 0", Run("wait 2.9"));
        Assert.Contains("Bullet 1 ShootVFX 1", Run("wait 0.2"));
        Build();
        enemy.GetComponent<FollowBoat>().enabled = false;
        // A disabled behaviour gets no Start or Update from Engine.Frame, so no shot appears.
        Assert.Contains("Bullet 0 ShootVFX 0", Run("wait 3.1"));
    }
}
