/*
 * Builds one piece of triangular tiles from paired row and column index lists, keeps its colour
 * grid and spawns a pooled Tile for each filled cell on a triangle grid. InitBlock must run first:
 * it sizes the grid, sets the tile geometry and anchor, then calls Render, and later methods read
 * the m_Tile array that Render fills. Board placement is only recorded here through SetPosInBoard,
 * while returning to the start position, hint scaling and blinking run through LeanTween and a
 * coroutine. Release returns each tile to the pool and empties m_Tile.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Block : MonoBehaviour {

	private int m_Width;
    private int m_Height;
	/// <summary>
	/// Colour per local cell; 0 means empty and any other value is a filled cell.
	/// </summary>
	private int[,] m_Map;
	/// <summary>
	/// Spawned tile per filled cell, null for empty cells and after Release.
	/// </summary>
	private Tile[,] m_Tile;
    private float m_TileW;
    private float m_TileH;
    private Vector3 m_CenterPos;

    public Vector3 m_TopLeftPos;
    public Vector3 m_TopLeftDelta;

	public int m_Color = 0;
	private Vector3 m_StartPosition;

	public int m_BoardRow;
	public int m_BoardCol;
	public bool m_IsOnBoard;
	public bool m_IsShadow;

	public GameObject shadow;
	public Block hint;

	public bool m_Hinted;

	private Coroutine coBlinking;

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

	/// <summary>
	/// li and lj are read in pairs, so they must have equal length, and each side of the grid is
	/// one more than its largest index. For li {0,0,1} and lj {0,1,1} the grid is 2 by 2, with cell
	/// (1,0) left at 0; empty lists give a 1 by 1 grid holding 0.
	/// </summary>
	public void InitBlock(List<int> li, List<int> lj, int color, float tilesize, bool isShadow = false) {
        m_Height = 0;
        m_Width = 0;
        for (int i = 0; i < li.Count; i++) {
            if (m_Height < li[i])
                m_Height = li[i];
            if (m_Width < lj[i])
                m_Width = lj[i];
        }
        m_Height++;
        m_Width++;
        m_Map = new int[m_Height, m_Width];
        m_Tile = new Tile[m_Height, m_Width];
        for (int i = 0; i < m_Height; i++) {
            for (int j = 0; j < m_Width; j++) {
                m_Map[i, j] = 0;
                
            }
        }
        for (int i = 0; i < li.Count; i++) {
            m_Map[li[i], lj[i]] = color;
        }

        m_TileW = tilesize;
        // Triangle height is width times sqrt(3)/2, the height of an equilateral triangle, so a
        // width of 1 gives about 0.866.
        m_TileH = Mathf.Sqrt(m_TileW * m_TileW * 0.75f);

		m_IsShadow = isShadow;

        // The centre comes from the current transform, so the object must already be positioned
        // before InitBlock.
        m_CenterPos = transform.position;
		m_Color = color;

        CalculateTopLeftPos();
        Render();
    }

    private void Start() {
		
    }

    private void Update() {
		
    }

    public void Render() {
        for (int i = 0; i < m_Height; i++) {
            for (int j = 0; j < m_Width; j++) {
                if (m_Map[i, j] != 0) {
                        GameObject go = SimplePool.Spawn("Tile", Vector3.zero, Quaternion.identity);
                        go.transform.position = GetTilePositionFromBoardPosition(i, j);
                        // Scale is the tile width divided by 1.28, so a width of 1.28 gives scale
                        // 1.
                        go.transform.localScale = new Vector3(m_TileW / 1.28f, m_TileW / 1.28f, m_TileW / 1.28f);
                        go.transform.SetParent(transform);
						go.GetComponent<Tile>().SetTileInfo(this, i, j);
						go.GetComponent<Tile>().SetColor(m_Map[i, j]);
						m_Tile[i, j] = go.GetComponent<Tile>();

					if (m_IsShadow) {
						Color c = go.GetComponent<SpriteRenderer>().color;
						c.a = 0.5f;
						go.GetComponent<SpriteRenderer>().color = c;

					}
					else {
						Color c = go.GetComponent<SpriteRenderer>().color;
						c.a = 1.0f;
						go.GetComponent<SpriteRenderer>().color = c;
						

					}

				}
            }
        }
    }

    private Vector3 GetTilePositionFromBoardPosition(int x, int y) {
        // Columns advance by half a tile width because neighbouring triangles interlock, rows by a
        // full triangle height, and y grows downward. With width 1, cell (1,2) sits 1.5 right of
        // and about 1.299 below m_TopLeftPos.
        return m_TopLeftPos + new Vector3(m_TileW / 2 + y * m_TileW / 2, -(m_TileH / 2 + x * m_TileH), 0);
    }

    private bool GetBoardPositionByWorldPosition(Vector3 p, ref int x, ref int y) {
        bool hit = false;
        x = Mathf.RoundToInt((m_TopLeftPos.y - p.y) / m_TileH);
		if (x >= 0 && x < m_Height) {

		}

        return hit;
    }

	public Vector3 GetTopLeftPos() {
		return transform.position + m_TopLeftDelta;
	}

    private void CalculateTopLeftPos() {
		// Moves left by half the row span of (width+1) half-tiles and up by the full grid height;
		// width 3 with tile width 1 puts the origin 1.0 left of centre.
		m_TopLeftPos = m_CenterPos - new Vector3((m_Width + 1) / 2f * m_TileW / 2 , -m_Height * m_TileH);
		bool hasContent = false;
		for (int i = 0; i < m_Height; i++) {
			if (m_Map[i, 0] != 0) {
				hasContent = true;
			}
		}
		// When column 0 is blank, the origin shifts a further quarter width.
		if (!hasContent) {
			m_TopLeftPos.x -= m_TileW / 4;
		}
		// Kept relative to the transform so GetTopLeftPos follows the piece after it moves, while
		// m_TopLeftPos keeps the value computed here.
		m_TopLeftDelta = m_TopLeftPos - transform.position;
    }

	/// <summary>
	/// Returns the smallest 2D distance from p to any spawned tile, ignoring z, or 1000 when there
	/// are no tiles, as after Release.
	/// </summary>
	public float DistanceToPoint(Vector3 p) {
		float d = 1000;
		for (int i = 0; i < m_Height; i++) {
			for (int j = 0; j < m_Width; j++) {
				if (m_Tile[i, j] != null) {
					float temp_d = Vector2.Distance (new Vector2 (m_Tile [i, j].transform.position.x, m_Tile [i, j].transform.position.y), new Vector2 (p.x, p.y));
					if (d > temp_d)
						d = temp_d;
				}
			}
		}
		return d;
	}

    public void SetCenterPos(Vector3 p) {
        m_CenterPos = p;
        CalculateTopLeftPos();
    }

    /// <summary>
    /// The cell must hold a spawned tile, since m_Tile is only filled for non-zero cells.
    /// </summary>
    public void SetTileColor(int row, int col, int color) {
        m_Map[row, col] = color;
        
		m_Tile[row, col].SetColor(color);
    }

	public void SetStartPosition(Vector3 p) {
		m_StartPosition = p;
	}

	public void SendToStartPos() {
		LeanTween.move (gameObject, m_StartPosition, 0.2f).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.scale(gameObject, new Vector3(Singleton<GameConfig>.Instance.m_SmallSize / Singleton<GameConfig>.Instance.m_BoardSize, Singleton<GameConfig>.Instance.m_SmallSize / Singleton<GameConfig>.Instance.m_BoardSize, Singleton<GameConfig>.Instance.m_SmallSize / Singleton<GameConfig>.Instance.m_BoardSize), 0.2f).setEase(LeanTweenType.easeInOutQuad);

    }

	public void SetPosInBoard(int row, int col) {
		m_IsOnBoard = true;
		m_BoardRow = row;
		m_BoardCol = col;
    }

    /// <summary>
    /// Tiles are unparented first so they stop following the piece's transform; m_Tile still
    /// references them.
    /// </summary>
    public void Drop() {
        for (int i = 0; i < m_Height; i++) {
            for (int j = 0; j < m_Width; j++) {
				if (m_Tile[i,j] != null) {
					m_Tile[i, j].transform.SetParent(null);
					m_Tile[i, j].Drop();
				}
            }
        }
    }

	public void Release() {

		for (int i = 0; i < m_Height; i++) {
			for (int j = 0; j < m_Width; j++) {
				if (m_Tile[i,j] != null) {
					m_Tile[i, j].transform.SetParent(null);
					m_Tile[i, j].StopMove();
					SimplePool.Despawn(m_Tile[i, j].gameObject);
					m_Tile[i, j] = null;
				}

			}
		}

	}

	/// <summary>
	/// Starts at double size, shrinks to normal over half a second, then starts blinking when the
	/// tween completes.
	/// </summary>
	public void DoHint() {
		transform.localScale = new Vector3 (2, 2, 2);
		LeanTween.scale (gameObject, Vector3.one, 0.5f).setEase (LeanTweenType.easeInExpo).setOnComplete (Blink);
	}

	public void Blink() {
		coBlinking = StartCoroutine (coBlink ());
	}

	/// <summary>
	/// Never exits on its own; each frame alpha swings between 0.4 and 0.8 with the sine of ten
	/// times game time.
	/// </summary>
	IEnumerator coBlink() {
		while (true) {
			for (int i = 0; i < m_Height; i++) {
				for (int j = 0; j < m_Width; j++) {
					if (m_Map [i, j] != 0) {
						Color c = m_Tile[i,j].GetComponent<SpriteRenderer>().color;
						c.a = 0.6f + 0.2f * Mathf.Sin (Time.time * 10);
						m_Tile[i,j].GetComponent<SpriteRenderer>().color = c;
					}
				}
			}
			yield return null;
		}
	}

	public void ShowOuntline(bool value)
	{
		for (int i = 0; i < m_Height; i++) {
			for (int j = 0; j < m_Width; j++) {
				if (m_Tile[i,j] != null) {
                    m_Tile[i, j].ShowOutline(value);
				}
			}
		}
	}

	public void Glow(){
		for (int i = 0; i < m_Height; i++){
			for (int j = 0; j < m_Width; j++){
				if (m_Tile[i,j] != null){
					m_Tile[i, j].Glow();
				}
			}
		}
	}

	public bool Glow(int row, int col) {


		// Board coordinates become local by subtracting the recorded board position: a piece at
		// (2,3) maps board cell (3,5) to local (1,2).
		int i = row - m_BoardRow;
		int j = col - m_BoardCol;
		if (0 <= i && i < m_Height && 0 <= j && j < m_Width) {
			if (m_Tile [i, j] != null) {
				m_Tile [i, j].Glow ();
				return true;
			}
		}
		return false;

	}
}
