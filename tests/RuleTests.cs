/*
 * Tests Board and Block rules directly on the scene's board and tray: how InitBoard trims and
 * places obstacles, IsFit with BlockIn and BlockOut, tray placement that keeps pieces apart,
 * centring offsets, colour matching, and how a Block sizes its map. Each test calls Start first so
 * that GameManager and its boards exist.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The board and piece rules that play rests on, on the scene's own board and tray.</summary>
public class RuleTests : SceneTest
{
    static Board Board { get { return GameManager.Instance.m_Board; } }

    /// <summary>
    /// Builds a loose block from (row, col) pairs and a colour, with 1f as InitBlock's last
    /// argument.
    /// </summary>
    static Block Piece(int color, params (int row, int col)[] cells)
    {
        Block block = new GameObject("Piece").AddComponent<Block>();
        block.InitBlock(cells.Select(c => c.row).ToList(), cells.Select(c => c.col).ToList(), color, 1f);
        return block;
    }

    /// <summary>
    /// Resizes the scene's shared tray and clears its fill map, so cells filled in earlier runs do
    /// not count.
    /// </summary>
    static Board Tray(int rows, int cols)
    {
        Board tray = GameManager.Instance.m_Tray;
        tray.SetBoardSize(rows, cols, 0.5f);
        tray.ResetFillMap();
        return tray;
    }

    [Fact]
    public void InitBoardTrimsEmptyEdgesAndTurnsObstaclesToTheirCell()
    {
        Start();
        // The list holds six 1s, which give six BoardTile objects, and three -1s, which give three
        // Hinder objects. These are checked left to right for which of their Up or Down parts is
        // active.
        Board.InitBoard(6, 4, new List<int> { 0, 0, 0, 0, 0, 0, -1, -1, 1, 1, -1, 0, 1, 1, 1, 1, 0, 0, 0, 0, 0, 0, 0, 0 });
        Assert.Equal((5, 3), (Board.width, Board.height));
        Assert.Equal(6, Engine.ActiveObjects().Count(o => o.name == "BoardTile"));
        List<Transform> hinders = Engine.ActiveObjects().Where(o => o.name == "Hinder").Select(o => o.transform).OrderBy(t => t.position.x).ToList();
        Assert.Equal(new[] { "Down", "Up", "Down" }, hinders.Select(h => h.Find("Up").gameObject.activeSelf ? "Up" : "Down"));
    }

    [Fact]
    public void IsFitNeedsFreeBoardCellsAndBlockOutFreesThem()
    {
        Start();
        // Row 0 is 1,1,1,-1 and row 1 is all 1s. A two-wide piece fits at (0,0), fails at (0,2)
        // because it would cover the -1, and fails at (1,3) because it would run past the last
        // column.
        Board.InitBoard(4, 2, new List<int> { 1, 1, 1, -1, 1, 1, 1, 1 });
        Block block = Piece(1, (0, 0), (0, 1));
        Assert.True(Board.IsFit(block, 0, 0));
        Assert.False(Board.IsFit(block, 0, 2));
        Assert.False(Board.IsFit(block, 1, 3));
        Board.BlockIn(block, 0, 0);
        block.SetPosInBoard(0, 0);
        Assert.False(Board.IsFit(block, 0, 0));
        Assert.True(Board.IsFit(block, 1, 0));
        Board.BlockOut(block, 0, 0);
        Assert.False(block.m_IsOnBoard);
        Assert.True(Board.IsFit(block, 0, 0));
        // After BlockOut, seven free cells are left, and this seven-cell piece covers them all, so
        // the board counts as full.
        Board.BlockIn(Piece(1, (0, 0), (0, 1), (0, 2), (1, 0), (1, 1), (1, 2), (1, 3)), 0, 0);
        Assert.True(Board.IsBoardFulfilled());
    }

    [Fact]
    public void IsFitNoAdjactentKeepsPiecesFromTouching()
    {
        Start();
        Board tray = Tray(4, 8);
        Block cell = Piece(1, (0, 0));
        tray.BlockIn(cell, 0, 2);
        // With the cell at (0,2), the placements at (0,3), (0,4) and (1,4) are refused as touching
        // it, while (2,2) and (0,6) are accepted.
        Assert.False(tray.IsFitNoAdjactent(cell, 0, 3));
        Assert.False(tray.IsFitNoAdjactent(cell, 0, 4));
        Assert.False(tray.IsFitNoAdjactent(cell, 1, 4));
        Assert.True(tray.IsFitNoAdjactent(cell, 2, 2));
        Assert.True(tray.IsFitNoAdjactent(cell, 0, 6));
        int r = 0, c = 0;
        // The first spot the search finds for a two-cell piece next to the placed cell is row 3,
        // column 1.
        Assert.True(tray.FindFirstBoardPosToFit(Piece(1, (0, 0), (0, 1)), ref r, ref c));
        Assert.Equal((3, 1), (r, c));
    }

    [Fact]
    public void TheTrayCentresWhatItCovers()
    {
        Start();
        Board tray = Tray(4, 8);
        // A one-row, two-column piece at (2,1) leads to the needed sizes and centring offsets
        // asserted below.
        tray.BlockIn(Piece(1, (0, 0), (0, 1)), 2, 1);
        Assert.Equal(2, tray.GetNeededHeight());
        Assert.Equal(2, tray.GetNeededWidth());
        tray.CalculateOffsetToCenter();
        Assert.Equal(0.5f, tray.OffsetToCenterlize.x, 4);
        Assert.Equal(tray.m_TileH, tray.OffsetToCenterlize.y, 4);
    }

    [Fact]
    public void IsBlockOnRightPositionComparesColours()
    {
        Start();
        // Row 0 holds colours 1,1,2,2. A colour-1 piece only matches once it is placed, and only
        // at column 0, not at column 2 where the cells are colour 2.
        Board.InitBoard(4, 1, new List<int> { 1, 1, 2, 2 });
        Block block = Piece(1, (0, 0), (0, 1));
        Assert.False(Board.IsBlockOnRightPosition(block));
        block.SetPosInBoard(0, 0);
        Assert.True(Board.IsBlockOnRightPosition(block));
        block.SetPosInBoard(0, 2);
        Assert.False(Board.IsBlockOnRightPosition(block));
    }

    [Fact]
    public void InitBlockSizesThePieceAndShiftsABlankFirstColumn()
    {
        Start();
        // Cells (0,0) and (1,2) give a 2 by 3 map holding the colour in those cells and 0 in the
        // others.
        Block block = Piece(3, (0, 0), (1, 2));
        Assert.Equal((2, 3), (block.height, block.width));
        Assert.Equal((3, 0, 3), (block.map[0, 0], block.map[0, 2], block.map[1, 2]));
        Assert.Equal(-1f, block.GetTopLeftPos().x, 4);
        Assert.Equal(2 * Mathf.Sqrt(0.75f), block.GetTopLeftPos().y, 4);
        // The same two-cell shape starting at column 1 has a top-left x of -1.25 instead of -1,
        // which is how the blank first column shifts the piece.
        Assert.Equal(-1.25f, Piece(3, (0, 1), (0, 2)).GetTopLeftPos().x, 4);
    }
}
