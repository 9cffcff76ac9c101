using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds the example's scene over a PlayerPrefs file of its own and drives it as the player does.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected readonly string m_Prefs = Path.GetTempFileName();
    protected readonly StringWriter m_Console = new StringWriter();
    readonly TextWriter m_Out = Console.Out;

    protected SceneTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", m_Prefs);
        Console.SetOut(m_Console);
    }

    /// <summary>Starts the game with these PlayerPrefs lines, and lets its first frames run.</summary>
    protected void Start(params string[] prefs)
    {
        File.WriteAllLines(m_Prefs, prefs);
        Engine.Clear();
        Scene.Build();
        Host.Wait(1.5f);
    }

    protected void Run(params string[] commands)
    {
        foreach (string command in commands) Assert.True(Host.Run(command), command);
    }

    protected string Prefs { get { return File.ReadAllText(m_Prefs); } }

    protected static bool Shown(string panel)
    {
        return Host.Screen().Contains("[" + panel + "]");
    }

    /// <summary>Taps a button without waiting for what follows.</summary>
    protected static void Tap(string name)
    {
        Engine.ActiveObjects().Select(o => o.GetComponent<Button>()).First(b => b != null && b.name == name).onClick.Invoke();
    }

    protected static void Drag(Vector3 from, Vector3 to)
    {
        Assert.True(Host.Run(FormattableString.Invariant($"drag {from.x} {from.y} {to.x} {to.y}")));
    }

    protected static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector2.Distance(new Vector2(expected.x, expected.y), new Vector2(actual.x, actual.y)) < 0.01f);
    }

    protected static Vector3 FirstCell(Block block)
    {
        return block.transform.GetChild(0).position;
    }

    /// <summary>Where the first cell of the piece of that colour belongs on the board.</summary>
    protected static Vector3 Target(int color)
    {
        Board board = GameManager.Instance.m_Board;
        for (int i = 0; i < board.height; i++)
            for (int j = 0; j < board.width; j++)
                if (board.map[i, j] == color) return board.GetTilePositionFromBoardPosition(i, j);
        throw new ArgumentException("no cell of colour " + color);
    }

    protected static void Solve()
    {
        foreach (Block block in GameManager.Instance.m_Blocks.ToList()) Drag(FirstCell(block), Target(block.m_Color));
    }

    public void Dispose()
    {
        Engine.Clear();
        Console.SetOut(m_Out);
        File.Delete(m_Prefs);
    }
}
