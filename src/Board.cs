/*
 * Holds the triangular play grid: m_Map gives each cell's target colour, where positive values are
 * playable cells, 0 is nothing and -1 is an obstacle, and m_Flag marks cells covered by placed
 * pieces. InitBoard loads a row-major list, trims empty trailing rows and columns and spawns
 * pooled visuals; m_TileList is created in Start, so Start must run before InitBoard, Render or
 * Release. Placement is checked with IsFit or IsFitNoAdjactent, BlockIn and BlockOut set and clear
 * flags, and IsBoardFulfilled reports when each positive cell is covered. The measuring methods
 * read only m_Flag to size and centre the covered region.
 */
using System.Runtime;
using UnityEngine;
using System.Collections.Generic;

public class Board : MonoBehaviour {

	private int m_Width;
	private int m_Height;
	private int[,] m_Map;
	private bool[,] m_Flag;

	private List<GameObject> m_TileList;

	public float m_TileW;
	public float m_TileH;

	private Vector3 m_CenterPos;
	public Vector3 m_TopLeftPos;

	public Color m_BoardColor1;
	public Color m_BoardColor2;

	private bool old;

	public int width
	{
		get { return m_Width; }
	}

	public int height
	{
		get { return m_Height; }
	}

	public int[,] map
	{
		get { return m_Map; }
	}

	public Vector3 OffsetToCenterlize { get; set; }

	private void Start() {
		m_TileList = new List<GameObject> ();
	}

	private void Update()
	{
		// Watches only cell (0,2) of the coverage grid and logs each change; the column check
		// keeps grids narrower than three columns from indexing out of range.
		if (m_Flag != null && m_Flag.GetLength(1) > 2 && old != m_Flag[0, 2])
		{
			old = m_Flag[0, 2];
			Debug.Log("Value changed");
		}
	}

	/// <summary>
	/// Spawns a board tile for every cell whatever its map value; cells whose row plus column is
	/// odd are turned 180 degrees so their triangle points the other way.
	/// </summary>
	public void Render(bool enableCollider) {
        for (int i = 0; i < m_Height; i++) {
            for (int j = 0; j < m_Width; j++) {
                GameObject go = SimplePool.Spawn("BoardTile", Vector3.zero, Quaternion.identity);
                go.transform.position = GetTilePositionFromBoardPosition(i, j, 1);
                go.transform.localScale = new Vector3(m_TileW / 1.28f, m_TileW / 1.28f, m_TileW / 1.28f);
                if ((i + j) % 2 == 1) {
                    go.transform.rotation = Quaternion.Euler(0, 0, 180);
                }
                m_TileList.Add(go);
            }
        }
    }

    public Vector3 GetTilePositionFromBoardPosition(int x, int y, float forceZ = 0.0f) {
        return m_TopLeftPos + new Vector3(m_TileW / 2 + y * m_TileW / 2, -(m_TileH / 2 + x * m_TileH), forceZ);
    }

    private bool GetBoardPositionByWorldPosition(Vector3 p, ref int x, ref int y)
    {
        bool hit = false;
        x = Mathf.RoundToInt((m_TopLeftPos.y - p.y) / m_TileH);
		if (x >= 0 && x < m_Height) {

		}

        return hit;
    }

    private void CalculateTopLeftPos() {
        // Unlike a piece, the board is raised by only half its height, so m_CenterPos is its
        // vertical centre.
        m_TopLeftPos = m_CenterPos - new Vector3((m_Width + 1) / 2f * m_TileW / 2 , -m_Height * m_TileH / 2);
    }

	public void SetBoardSize(int h, int w, float m_TileSize) {
		m_Map = new int[h, w];
		m_Flag = new bool[h, w];
		for (int i = 0; i < h; i++) {
			for (int j = 0; j < w; j++) {
				m_Map [i, j] = 0;
				m_Flag[i, j] = false;
			}
		}
		m_Height = h;
		m_Width = w;
        // Tile width comes from the config's small size, and height follows as width times
        // sqrt(3)/2.
        m_TileW = Singleton<GameConfig>.Instance.m_SmallSize;
        m_TileH = Mathf.Sqrt(m_TileW * m_TileW * 0.75f);
    }

	public void SetSize(int height, int width) {
		m_Height = height;
		m_Width = width;
	}

    public void SetCenterPos(Vector3 p) {
        m_CenterPos = p;
        CalculateTopLeftPos();
    }

    public void SetTileColor(int row, int col, int color) {
        m_Map[row, col] = color;
    }

    public void RemoveTileColor(int row, int col) {
        m_Map[row, col] = 0;

	}

    public void InitBoard(int width, int height, List<int> board) {
        // The centre defaults to midway between the two anchors and moves up by half a board tile
        // when the list's first row is empty. SetCenterPos runs before the size is set, so only
        // the centre it stores matters; the top-left is recomputed below.
        Vector3 defaultPos = (Singleton<GameManager>.Instance.m_AnchorTop.transform.position + Singleton<GameManager>.Instance.m_AnchorMid.transform.position) / 2;
        bool firstRowHasContent = false;
        for (int j = 0; j < width; j++) {
            if (board[j] != 0) {
                firstRowHasContent = true;
                break;
            }
        }
        if (!firstRowHasContent) {
            defaultPos += new Vector3(0, Singleton<GameConfig>.Instance.m_BoardSize / 2, 0);
        }
        SetCenterPos(defaultPos);
        m_Width = width;
		m_Height = height;
		m_Map = new int[m_Height, m_Width];
		m_Flag = new bool[m_Height, m_Width];
		for (int i = 0; i < m_Height; i++) {
			for (int j = 0; j < m_Width; j++) {
				// board is row-major and needs at least width times height entries, with cell
				// (i,j) at i*width+j.
				m_Map[i, j] = board[i * width + j];
				m_Flag[i, j] = false;
			}
		}

		// Empty rows are dropped from the bottom until one holds content; m_Map keeps its
		// allocated size and only m_Height shrinks, and leading empty rows stay.
		for (int i = m_Height - 1; i >= 0; i--) {
			bool hasContent = false;
			for (int j = 0; j < m_Width; j++) {
				if (m_Map[i, j] != 0) {
					hasContent = true;
					break;
				}
			}
			if (!hasContent) {
				m_Height--;
			} else {
				break;
			}
		}

		// Right-hand columns are trimmed the same way, checking only the rows left after the row
		// trim: a 4 by 5 list whose last row and last two columns are empty ends as 3 by 3.
		for (int j = m_Width - 1; j >= 0; j--) {
			bool hasContent = false;
			for (int i = 0; i < m_Height; i++) {
				if (m_Map [i, j] != 0) {
					hasContent = true;
					break;
				}
			}
			if (!hasContent) {
				m_Width--;
			} else {
				break;
			}
			
		}

        // From here the board uses the board tile size, replacing any size set earlier.
        m_TileW = Singleton<GameConfig>.Instance.m_BoardSize;
        m_TileH = Mathf.Sqrt(m_TileW * m_TileW * 0.75f);

        CalculateTopLeftPos();

        for (int i = 0; i < m_Height; i++) {
            for (int j = 0; j < m_Width; j++) {
				if (m_Map[i, j] != 0) {
					// Obstacles get a Hinder at z 0 showing its Up child on even parity, like the
					// unrotated board tiles; other non-zero cells get a board tile at z 1.
					if (m_Map[i, j] != -1) {
						GameObject go = SimplePool.Spawn ("BoardTile", Vector3.zero, Quaternion.identity);
						go.transform.position = GetTilePositionFromBoardPosition (i, j, 1);
						go.transform.localScale = new Vector3 (m_TileW / 1.28f, m_TileW / 1.28f, m_TileW / 1.28f);
						if ((i + j) % 2 == 1) {
							go.transform.rotation = Quaternion.Euler (0, 0, 180);

						}
						m_TileList.Add (go);
					}
						else {

						GameObject go = SimplePool.Spawn("Hinder", Vector3.zero, Quaternion.identity);
						go.transform.position = GetTilePositionFromBoardPosition(i, j, 0);
						go.transform.localScale = new Vector3(m_TileW / 1.28f, m_TileW / 1.28f, m_TileW / 1.28f);
						if ((i + j) % 2 == 0)
						{
							go.transform.Find("Up").gameObject.SetActive(true);
							go.transform.Find("Down").gameObject.SetActive(false);
						}
						else
						{
							go.transform.Find("Up").gameObject.SetActive(false);
							go.transform.Find("Down").gameObject.SetActive(true);
						}
						m_TileList.Add(go);
					}
				}

            }
        }
    }

	/// <summary>
	/// Each filled piece cell, offset by (row, col), must land inside the trimmed grid on a
	/// positive, uncovered cell, so empty cells and obstacles both reject the spot.
	/// </summary>
	public bool IsFit(Block block, int row, int col) {
		for (int i = 0; i < block.height; i++) {
			for (int j = 0; j < block.width; j++) {
				if (block.map[i, j] > 0) {
					int k = i + row;
					int l = j + col;
					if (0 <= k && k < m_Height && 0 <= l && l < m_Width) {
						if (m_Map [k, l] <= 0 || m_Flag[k, l]) {
							return false;
						} 
					} else {
						return false;
					}
				}
			}
		}

        return true;
	}

	public bool IsFitNoAdjactent(Block block, int row, int col) {

		// Twelve neighbour offsets: three cells in the row above, three in the row below, two
		// columns either side in the same row, and a pair at columns -2 and +2 whose row is set
		// per cell.
		List<int> li = new List<int>();
		List<int> lj = new List<int>();
		li.Add (-1);
		lj.Add (-1);
		li.Add (-1);
		lj.Add (0);
		li.Add (-1);
		lj.Add (1);
		li.Add (0);
		lj.Add (-2);
		li.Add (0);
		lj.Add (-1);
		li.Add (0);
		lj.Add (1);
		li.Add (0);
		lj.Add (2);
		li.Add (1);
		lj.Add (-1);
		li.Add (1);
		lj.Add (0);
		li.Add (1);
		lj.Add (1);
		li.Add (-1);
		lj.Add (-2);
		li.Add (-1);
		lj.Add (2);

		for (int i = 0; i < block.height; i++) {
			for (int j = 0; j < block.width; j++) {
				if (block.map[i, j] > 0) {
					int k = i + row;
					int l = j + col;
					if (0 <= k && k < m_Height && 0 <= l && l < m_Width) {
						if (m_Map [k, l] <= 0 || m_Flag[k, l]) {
							return false;
						}
						if ((k + l) % 2 == 0) {
							// Even-parity cells check that pair in the row below, odd ones in the
							// row above; cell (2,3) checks (1,1) and (1,5).
							li [10] = 1;
							li [11] = 1;
						} else {
							li [10] = -1;
							li [11] = -1;
						}
						for (int p = 0; p < li.Count; p++) {
							int k1 = k + li [p];
							int l1 = l + lj [p];
							if (0 <= k1 && k1 < m_Height && 0 <= l1 && l1 < m_Width) {
								// Any covered neighbour inside the grid rejects the spot, so spots
								// found this way never touch a placed piece.
								if (m_Flag [k1, l1]) {
									return false;
								} 
							}
						}
					} else {
						return false;
					}
				}
			}
		}

		return true;

	}

	/// <summary>
	/// Marks covered cells but leaves the piece's m_IsOnBoard as it is; cells outside the grid are
	/// skipped.
	/// </summary>
	public void BlockIn(Block block, int row, int col) {
		for (int i = 0; i < block.height; i++) {
			for (int j = 0; j < block.width; j++) {
				if (block.map[i, j] > 0) {
					int k = i + row;
					int l = j + col;
					if (0 <= k && k < m_Height && 0 <= l && l < m_Width) {
						m_Flag[k, l] = true;
					}
				}
			}
		}
	}

	/// <summary>
	/// Clears flags under the piece's filled cells without checking which piece set them.
	/// </summary>
	public void BlockOut(Block block, int row, int col) {
		block.m_IsOnBoard = false;
		for (int i = 0; i < block.height; i++) {
			for (int j = 0; j < block.width; j++) {
				if (block.map[i, j] > 0) {
					int k = i + row;
					int l = j + col;
					if (0 <= k && k < m_Height && 0 <= l && l < m_Width) {
						m_Flag[k, l] = false;
					}
				}
			}
		}
	}

	/// <summary>
	/// Only positive cells count, so empty cells and obstacles never need covering.
	/// </summary>
	public bool IsBoardFulfilled() {
		for (int i = 0; i < m_Height; i++) {
			for (int j = 0; j < m_Width; j++) {
				if (m_Map[i, j] > 0 && !m_Flag[i, j]) {
					return false;
				}
			}
		}
        return true;
	}

	public void Release() {

        for (int i = 0; i < m_TileList.Count; i++) {
            SimplePool.Despawn(m_TileList[i].gameObject);
        }
        m_TileList.Clear();

	}

	/// <summary>
	/// Scans rows from the bottom up and columns left to right, setting the piece's bottom row on
	/// row i. Only spots whose top-left row plus column is even are tried, which keeps triangle
	/// orientation: a height-2 piece at i=4, j=1 is tried at (3,1). Rows above the grid fail the
	/// fit check.
	/// </summary>
	public bool FindFirstBoardPosToFit(Block blk, ref int r, ref int c) {
		for (int i = m_Height - 1; i >= 0; i--) {
			for (int j = 0; j < m_Width; j++) {
                if ((i - blk.height + 1 + j) % 2 == 0) {
                    if (IsFitNoAdjactent(blk, i - blk.height + 1, j)) {
                        r = i - blk.height + 1;
                        c = j;
                        return true;
                    }
                }
			}
		}
        return false;
	}

	/// <summary>
	/// Makes every cell inside the trimmed size playable with value 1 and clears all coverage.
	/// </summary>
	public void ResetFillMap() {
		for (int i = 0; i < m_Height; i++) {
			for (int j = 0; j < m_Width; j++) {
				m_Map [i, j] = 1;
				m_Flag [i, j] = false;
			}
		}
	}

	public void CalculateOffsetToCenter() {

		float offset_x = 0.0f;
		// Blank columns on the right add half a width each, blank columns on the left subtract,
		// and the sum is halved to centre the result.
		for (int j = m_Width - 1; j >= 0; j--) {
			bool hasContent = false;
			for (int i = 0; i < m_Height; i++) {
				if (m_Flag[i, j]) {
					hasContent = true;
					break;
				}
			}
			if (!hasContent) {
				offset_x += m_TileW / 2;
			} else {
				break;
			}
		}

		for (int j = 0; j < m_Width; j++) {
			bool hasContent = false;
			for (int i = 0; i < m_Height; i++) {
				if (m_Flag[i, j]) {
					hasContent = true;
					break;
				}
			}
			if (!hasContent) {
				offset_x -= m_TileW / 2;
			} else {
				break;
			}

		}

		float offset_y = 0.0f;
		// Each empty row from the top adds one triangle height before halving. Two empty columns
		// on the right and one on the left with width 1 give x = 0.25; with nothing covered the x
		// terms cancel and y is half the full height.
		for (int i = 0; i < m_Height; i++) {
			bool hasContent = false;
			for (int j = 0; j < m_Width; j++) {
				if (m_Flag[i, j]) {
					hasContent = true;
					break;
				}
			}
			if (!hasContent) {
				offset_y += m_TileH;
			} else {
				break;
			}
		}

		OffsetToCenterlize = new Vector3 (offset_x / 2.0f, offset_y / 2.0f, 0);

	}

	/// <summary>
	/// Counts from the first covered row to the bottom of the trimmed grid: height 5 with row 1
	/// first covered gives 4, and nothing covered gives 0.
	/// </summary>
	public int GetNeededHeight() {
		for (int i = 0; i < m_Height; i++) {
			bool hasContent = false;
			for (int j = 0; j < m_Width; j++) {
				if (m_Flag [i, j]) {
					hasContent = true;
					break;
				}
			}
			if (!hasContent) {
				continue;
			}
			return m_Height - i;
		}
        return 0;
	}

	/// <summary>
	/// Spans from the leftmost to the rightmost covered column, so coverage in columns 2 and 4
	/// gives 3 even when column 3 is empty.
	/// </summary>
	public int GetNeededWidth() {
		int min_j = width - 1;
		int max_j = 0;
		for (int j = 0; j < m_Width; j++) {
			bool hasContent = false;
			for (int i = 0; i < m_Height; i++) {
				if (m_Flag [i, j]) {
					hasContent = true;
					break;
				}
			}
			if (!hasContent) {
				continue;
			}
			min_j = (min_j > j) ? j : min_j;
			max_j = (max_j < j) ? j : max_j;

		}
        return max_j - min_j + 1;
	}

	/// <summary>
	/// Compares each filled cell's colour with the board's target at the recorded position; the
	/// piece must lie inside the grid, since indices are not range-checked here.
	/// </summary>
	public bool IsBlockOnRightPosition(Block block) {
		if (!block.m_IsOnBoard) {
			return false;
		}
		for (int i = 0; i < block.height; i++) {
			for (int j = 0; j < block.width; j++) {
				if (block.map [i, j] > 0 && m_Map [block.m_BoardRow + i, block.m_BoardCol + j] != block.map [i, j]) {
					return false;
				}
			}
		}


		return true;
	}
}
