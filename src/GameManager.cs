using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays a level: builds the board from the level file, lays one piece per colour out in a tray under
/// it, lets the player drag pieces onto the board, and shows the result once the board is full.
/// </summary>
public class GameManager : Singleton<GameManager>
{
    public GameObject m_AnchorTop;
    public GameObject m_AnchorMid;
    public GameObject m_AnchorBottom;
    public GameObject m_World;
    public Board m_Board;
    // A second board, never shown, on which the pieces are laid out at the small size.
    public Board m_Tray;
    public int m_TrayRows = 5;
    public int m_TrayCols = 18;

    public int m_Group;
    public int m_Pack;
    public int m_Level;
    // True when the last win completed its pack for the first time.
    public bool m_PackCompleted;
    public List<Block> m_Blocks = new List<Block>();

    private Block m_Dragged;
    private Vector3 m_DragOffset;
    private bool m_Playing;

    public void PrepareToPlay()
    {
        m_World.SetActive(true);
    }

    public void LoadLevel(int group, int pack, int id)
    {
        m_Group = group;
        m_Pack = pack;
        m_Level = id;
        Singleton<PlayerProfile>.Instance.SetLastPlayed(group, pack);

        // A line per board row: 0 no cell, -1 an obstacle, n > 0 a cell of piece n.
        TextAsset level = Resources.Load<TextAsset>("Levels/" + group + "_" + pack + "_" + (id + 1));
        List<int[]> rows = level.text.Split('\n').Where(l => l.Trim().Length > 0)
            .Select(l => l.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray()).ToList();
        int width = rows.Max(r => r.Length);
        List<int> cells = rows.SelectMany(r => r.Concat(new int[width - r.Length])).ToList();
        m_Board.InitBoard(width, rows.Count, cells);

        GameConfig config = Singleton<GameConfig>.Instance;
        foreach (int color in cells.Where(c => c > 0).Distinct().OrderBy(c => c))
        {
            List<int> li = new List<int>();
            List<int> lj = new List<int>();
            for (int i = 0; i < cells.Count; i++)
            {
                if (cells[i] == color)
                {
                    li.Add(i / width);
                    lj.Add(i % width);
                }
            }
            // A piece keeps the up/down parity of its cells: when its first row and column would
            // flip it, it starts one column earlier.
            int row = li.Min();
            int col = lj.Min();
            if ((row + col) % 2 != 0)
            {
                col--;
            }
            Block block = new GameObject("Block" + color).AddComponent<Block>();
            block.InitBlock(li.Select(i => i - row).ToList(), lj.Select(j => j - col).ToList(), color, config.m_BoardSize);
            m_Blocks.Add(block);
        }
        LayOutTray();
        m_Playing = true;
    }

    private void LayOutTray()
    {
        m_Tray.SetBoardSize(m_TrayRows, m_TrayCols, Singleton<GameConfig>.Instance.m_SmallSize);
        m_Tray.SetCenterPos(m_AnchorBottom.transform.position);
        m_Tray.ResetFillMap();
        int[] rows = new int[m_Blocks.Count];
        int[] cols = new int[m_Blocks.Count];
        for (int i = 0; i < m_Blocks.Count; i++)
        {
            m_Tray.FindFirstBoardPosToFit(m_Blocks[i], ref rows[i], ref cols[i]);
            m_Tray.BlockIn(m_Blocks[i], rows[i], cols[i]);
        }
        m_Tray.CalculateOffsetToCenter();
        float scale = Singleton<GameConfig>.Instance.m_SmallSize / Singleton<GameConfig>.Instance.m_BoardSize;
        for (int i = 0; i < m_Blocks.Count; i++)
        {
            Block block = m_Blocks[i];
            block.transform.localScale = new Vector3(scale, scale, scale);
            Vector3 pos = CellCorner(m_Tray, rows[i], cols[i]) + m_Tray.OffsetToCenterlize - block.m_TopLeftDelta * scale;
            block.transform.position = pos;
            block.SetStartPosition(pos);
        }
    }

    /// <summary>
    /// Where a piece whose first row and column lie on the given cell has its top left.
    /// </summary>
    private Vector3 CellCorner(Board board, int row, int col)
    {
        return board.m_TopLeftPos + new Vector3(col * board.m_TileW / 2, -row * board.m_TileH, 0);
    }

    void Update()
    {
        if (!m_Playing)
        {
            return;
        }
        Vector3 p = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        p.z = 0;
        if (Input.GetMouseButtonDown(0))
        {
            PickUp(p);
        }
        if (m_Dragged == null)
        {
            return;
        }
        m_Dragged.transform.position = p + m_DragOffset;
        if (Input.GetMouseButtonUp(0))
        {
            DropDragged();
        }
    }

    /// <summary>
    /// Takes the piece nearest to the pointer at board size, keeping the touched point under it.
    /// </summary>
    private void PickUp(Vector3 p)
    {
        float distance = Singleton<GameConfig>.Instance.m_BoardSize / 2;
        foreach (Block block in m_Blocks)
        {
            float d = block.DistanceToPoint(p);
            if (d < distance)
            {
                distance = d;
                m_Dragged = block;
            }
        }
        if (m_Dragged == null)
        {
            return;
        }
        LeanTween.cancel(m_Dragged.gameObject);
        if (m_Dragged.m_IsOnBoard)
        {
            m_Board.BlockOut(m_Dragged, m_Dragged.m_BoardRow, m_Dragged.m_BoardCol);
        }
        float scale = m_Dragged.transform.localScale.x;
        m_Dragged.transform.localScale = Vector3.one;
        m_DragOffset = (m_Dragged.transform.position - p) / scale;
    }

    /// <summary>
    /// Keeps the piece on the board cells under it when it fits there with its cells' parity, else
    /// sends it back to the tray.
    /// </summary>
    private void DropDragged()
    {
        Block block = m_Dragged;
        m_Dragged = null;
        Vector3 d = block.GetTopLeftPos() - m_Board.m_TopLeftPos;
        int row = Mathf.RoundToInt(-d.y / m_Board.m_TileH);
        int col = Mathf.RoundToInt(d.x / (m_Board.m_TileW / 2));
        if ((row + col) % 2 != 0 || !m_Board.IsFit(block, row, col))
        {
            block.SendToStartPos();
            return;
        }
        m_Board.BlockIn(block, row, col);
        block.SetPosInBoard(row, col);
        block.transform.position = CellCorner(m_Board, row, col) - block.m_TopLeftDelta;
        if (m_Board.IsBoardFulfilled())
        {
            Win();
        }
    }

    private void Win()
    {
        m_Playing = false;
        PlayerProfile profile = Singleton<PlayerProfile>.Instance;
        int completed = profile.GetCompletedLevels(m_Group, m_Pack);
        m_PackCompleted = false;
        if (m_Level == completed)
        {
            profile.SetCompletedLevels(m_Group, m_Pack, completed + 1);
            m_PackCompleted = completed + 1 == TotalLevels();
        }
        Singleton<UIManager>.Instance.ShowResult();
    }

    public int TotalLevels()
    {
        GameConfig config = Singleton<GameConfig>.Instance;
        return (m_Group == 0 ? config.m_BasicPackages : config.m_PremiumPackages)[m_Pack].totalLevels;
    }

    public bool IsLastLevel()
    {
        return m_Level == TotalLevels() - 1;
    }

    public void ReleaseLevel()
    {
        m_Playing = false;
        m_Dragged = null;
        m_Board.Release();
        foreach (Block block in m_Blocks)
        {
            LeanTween.cancel(block.gameObject);
            block.Release();
            Destroy(block.gameObject);
        }
        m_Blocks.Clear();
    }

    /// <summary>
    /// After the pack's last level comes its first again.
    /// </summary>
    public void LoadNextLevel()
    {
        LoadLevel(m_Group, m_Pack, (m_Level + 1) % TotalLevels());
    }

    public void ClearToBack()
    {
        ReleaseLevel();
        m_World.SetActive(false);
    }
}
