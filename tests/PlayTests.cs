/*
 * Plays levels through drag commands: how pieces are laid out in the tray, whether a drop is kept
 * or sent back, how a win is recorded, and how a pack is completed. The FirstCell, Target and
 * Solve helpers locate pieces by their first child tile and board targets by colour.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : SceneTest
{
    static GameManager Game { get { return GameManager.Instance; } }

    [Fact]
    public void ALevelLoadsWithEveryPieceInTheTrayApart()
    {
        Start("CompletedLevels_0_0=1");
        Run("click Play", "click ImageFrame 0", "click LevelButton 1");
        // Level index 1 of the first pack has three pieces, colours 1 to 3, all starting off the
        // board at half scale.
        Assert.Equal(new[] { 1, 2, 3 }, Game.m_Blocks.Select(b => b.m_Color));
        Assert.All(Game.m_Blocks, b => Assert.False(b.m_IsOnBoard));
        Assert.All(Game.m_Blocks, b => Assert.Equal(0.5f, b.transform.localScale.x));
        Assert.Contains("  y   2.50     1v    ##    2v    2^", Host.Screen());
        // Every tile's world position is collected with its piece. Tiles from different pieces
        // must be more than 0.45 apart in x and y, so no two tray pieces overlap.
        List<(Block, Vector3)> tiles = Game.m_Blocks.SelectMany(b => Enumerable.Range(0, b.transform.childCount).Select(i => (b, b.transform.GetChild(i).position))).ToList();
        foreach ((Block block, Vector3 p) in tiles)
            foreach ((Block other, Vector3 q) in tiles.Where(t => t.Item1 != block))
                Assert.True(Vector2.Distance(new Vector2(p.x, p.y), new Vector2(q.x, q.y)) > 0.45f);
    }

    [Fact]
    public void AFittingDropIsKeptAndAWrongOneSentBack()
    {
        Start();
        Run("click Play", "click ImageFrame 0", "click LevelButton 0");
        Block first = Game.m_Blocks[0], second = Game.m_Blocks[1];
        Vector3 home = FirstCell(second);
        // A drop half a unit to the right of the colour-1 target is rejected, and the piece
        // returns to where it started.
        Drag(home, Target(1) + new Vector3(0.5f, 0));
        Assert.False(second.m_IsOnBoard);
        Near(home, FirstCell(second));
        // The first piece fits at the colour-1 target, so it stays there and snaps onto it.
        Drag(FirstCell(first), Target(1));
        Assert.True(first.m_IsOnBoard);
        Near(Target(1), FirstCell(first));
        // The second piece is sent back here because that target is now taken by the first piece.
        Drag(home, Target(1));
        Assert.False(second.m_IsOnBoard);
        Near(home, FirstCell(second));
        // Dragging the placed piece off the board to (0, -4) takes it off the board and frees the
        // target.
        Drag(Target(1), new Vector3(0, -4));
        Assert.False(first.m_IsOnBoard);
        // The second piece can now stay on the freed cells, but a piece on the wrong colour does
        // not finish the level.
        Drag(home, Target(1));
        Assert.Contains("piece 2: first cell at -0.75 2.93, on the board", Host.Screen());
        Assert.False(Shown("LevelResult"));
    }

    [Fact]
    public void WinningCountsTheLevelOnceAndShowsTheResult()
    {
        Start();
        Run("click Play", "click ImageFrame 0", "click LevelButton 0");
        // Solve drags each piece's first cell to the first board cell of its colour.
        Solve();
        Assert.Contains("[LevelResult] LEVEL 1 COMPLETED", Host.Screen());
        Assert.Contains("CompletedLevels_0_0=1", Prefs);
        // Next moves on to level index 1 and closes the result panel.
        Run("click Next");
        Assert.Equal(1, Game.m_Level);
        Assert.False(Shown("LevelResult"));
        Run("click Pause");
        Assert.Contains("[PauseMenu] PAUSED", Host.Screen());
        Run("click Back");
        Assert.Contains("LevelButton[1, done] [2] [3, locked]", Host.Screen());
        Assert.False(Shown("Ingame"));
        // Solving level 0 a second time leaves its stored count at 1, not 2.
        Run("click LevelButton 0");
        Solve();
        Assert.Contains("CompletedLevels_0_0=1", Prefs);
    }

    [Fact]
    public void TheLastLevelCompletesThePack()
    {
        // The Explorer pack has one of its two levels done, so solving level index 1 completes it.
        Start("CompletedLevels_0_1=1");
        Run("click Play", "click ImageFrame 1", "click LevelButton 1");
        Solve();
        Assert.True(Game.m_PackCompleted);
        Run("click Next");
        Assert.Contains("[Explorer, Around the corners, 2/2, completed, cup]", Host.Screen());
        // The cup on the completed pack's frame is shown at full scale.
        Assert.Equal(Vector3.one, UIManager.Instance.m_PackageSelect.m_Page1Content.GetChild(1).Find("ImageFrame").Find("Completed").Find("Cup").localScale);
        Run("click ImageFrame 1");
        Assert.Contains("LevelButton[1, done] [2, done] [3, locked]", Host.Screen());
    }
}
