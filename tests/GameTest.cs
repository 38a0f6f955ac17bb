using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does, from MainMenu, with a fresh engine, a save folder of its
/// own and the printed lines kept; tests drive it with the example's commands.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly List<string> Printed = new List<string>();
    readonly string saveFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Engine.Reset();
        Engine.DataPath = saveFolder;
        Engine.Print = Printed.Add;
        Program.Start();
    }

    public void Dispose()
    {
        Engine.Print = Console.WriteLine;
        if (Directory.Exists(saveFolder)) Directory.Delete(saveFolder, true);
        Assert.Equal(0, Engine.Errors);
    }

    protected void Run(params string[] commands)
    {
        foreach (string command in commands) Program.Run(command);
    }

    /// <summary>Loads a scene through its menu button and waits until it has started.</summary>
    protected void Open(string button)
    {
        Run("press " + button, "wait 52");
    }

    protected List<string> Screen()
    {
        Printed.Clear();
        Run("show");
        List<string> lines = Printed.ToList();
        Printed.Clear();
        return lines;
    }

    protected static MainControl Control { get { return MainControl.Instance; } }

    protected static GameObject Find(string name) { return Engine.Objects.First(g => g.name == name); }

    /// <summary>A drag on the right of the screen that moves the aim by dy pixels, released there.</summary>
    protected void Aim(float dy)
    {
        Run("drag 600 200 600 " + (200 + dy).ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    /// <summary>A screen point "X Y" for a command, from a world position.</summary>
    protected static string Px(Vector3 world)
    {
        Vector3 p = Camera.main.WorldToScreenPoint(world);
        return System.FormattableString.Invariant($"{p.x} {p.y}");
    }

    /// <summary>
    /// Plays on until the enemy of the given layer, first in the pool, waits on the next bamboo,
    /// then jumps at it: the approach brings both to the meeting height and the fight begins.
    /// </summary>
    protected GameObject StartFight(int layer)
    {
        Open("play");
        GameObject enemy = Control.enemyPool.First(e => e.layer == layer);
        Control.enemyPool.Remove(enemy);
        Control.enemyPool.Insert(0, enemy);
        Control.BambooCount = 8;
        while (!enemy.activeSelf || enemy.transform.position.x > 2.5f) JumpToNext();
        JumpToNext();
        return enemy;
    }

    /// <summary>Sets the aim so that it lands on the next bamboo, and jumps; the given commands run as he leaves.</summary>
    protected void JumpToNext(params string[] inAir)
    {
        GameObject next = Control.OrderedmovingObjects.First(b => b.transform.position.x > 1f && b.transform.position.x < 3.5f);
        float height = next.transform.GetChild(0).position.y - Control.player.transform.position.y;
        float t = Control.totalMoveTime * Control.totalMoveAmount;
        float force = (height + 50 * t * t) / t;
        Aim((force - Control.player.jumpAmount) / Control.dragSpeed);
        Run(inAir);
        Run("wait 35");
    }
}
