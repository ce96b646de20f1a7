using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the example's world anew, with empty player data, and reads what it prints.
/// </summary>
public abstract class World : IDisposable
{
    protected readonly StringWriter output = new StringWriter();
    protected readonly string prefsFile = Path.GetTempFileName();
    readonly TextWriter console = Console.Out;

    protected World()
    {
        File.Delete(prefsFile);
        Console.SetOut(output);
        UnityEngine.Random.InitState(7);
        Program.Start(prefsFile);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefsFile);
    }

    protected static GameManager Manager
    {
        get { return GameManager.instance; }
    }

    protected static GameController Controller
    {
        get { return GameController.GetInstance(); }
    }

    protected static Snake Player
    {
        get { return Controller.player; }
    }

    protected static void Run(params string[] lines)
    {
        foreach (var line in lines)
            Assert.True(Program.Execute(line), line);
    }

    protected static T Find<T>(string path)
    {
        return GameObject.Find(path).GetComponent<T>();
    }

    /// <summary>
    /// Goes from Home to a started round.
    /// </summary>
    protected static void Play()
    {
        Run("click Canvas/Play", "wait 90");
    }

    protected static Snake[] Snakes
    {
        get
        {
            var snakes = GameObject.Find("Snakes").transform;
            return Enumerable.Range(0, snakes.childCount).Select(i => snakes.GetChild(i).GetComponent<Snake>()).ToArray();
        }
    }

    protected int Printed(string line)
    {
        return output.ToString().Split('\n').Count(l => l.TrimEnd() == line);
    }

    /// <summary>
    /// Food of the given scale just ahead of the player's head, to be sucked in and eaten.
    /// </summary>
    protected static void Feed(float scale)
    {
        Controller.CreateFood(Player.head.position + new Vector2(0.6f, 0), scale, Color.white);
        Run("wait 10");
    }
}
