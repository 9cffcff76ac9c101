/*
 * Sets how one triangle of a piece looks and moves: its turn from the cell's row and column, a
 * color from a fixed palette, a one-second drop, and the outline and glow children it switches on.
 */
using UnityEngine;

/// <summary>
/// One triangle of a piece: even cells point up and odd cells are turned 180 degrees, as on the board.
/// </summary>
public class Tile : MonoBehaviour
{
    private static readonly Color[] m_Palette = {
        Color.white, new Color(0.94f, 0.33f, 0.31f), new Color(0.26f, 0.65f, 0.96f), new Color(0.4f, 0.73f, 0.42f),
        new Color(1f, 0.79f, 0.16f), new Color(0.67f, 0.28f, 0.74f), new Color(1f, 0.6f, 0f), new Color(0.15f, 0.78f, 0.85f),
    };

    public GameObject m_Outline;
    public GameObject m_Glow;

    public void SetTileInfo(Block block, int row, int col)
    {
        transform.rotation = (row + col) % 2 == 1 ? Quaternion.Euler(0, 0, 180) : Quaternion.identity;
    }

    public void SetColor(int color)
    {
        // The index wraps over the eight entries, so color 9 gives entry 1 and color 0 gives
        // white.
        GetComponent<SpriteRenderer>().color = m_Palette[color % m_Palette.Length];
    }

    public void Drop()
    {
        // Falls 10 units, slowly at first (ease-in), and StopMove can cut the fall short.
        LeanTween.move(gameObject, transform.position + new Vector3(0, -10, 0), 1f).setEase(LeanTweenType.easeInQuad);
    }

    public void StopMove()
    {
        LeanTween.cancel(gameObject);
    }

    public void ShowOutline(bool value)
    {
        m_Outline.SetActive(value);
    }

    public void Glow()
    {
        m_Glow.SetActive(true);
    }
}
