using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the Unity player's part: turns typed commands into taps, keys and drags, runs the frames,
/// and prints the screen as text.
/// </summary>
public static class Host
{
    public const float FrameTime = 1f / 60;

    /// <summary>Runs one command and lets the transitions end; false when the command is not known.</summary>
    public static bool Run(string line)
    {
        string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (w.Length == 0 ? "" : w[0])
            {
                case "click": Click(w[1], w.Length > 2 ? int.Parse(w[2]) : 0); break;
                case "key": Engine.PressKey(Enum.Parse<KeyCode>(w[1])); Wait(FrameTime); break;
                case "drag": Drag(new Vector3(Number(w[1]), Number(w[2])), new Vector3(Number(w[3]), Number(w[4]))); break;
                case "wait": Wait(Number(w[1])); break;
                default: Console.WriteLine("unknown command: " + line); return false;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            Console.WriteLine("unknown command: " + line);
            return false;
        }
        Wait(1.5f);
        return true;
    }

    public static void Wait(float seconds)
    {
        for (float t = 0; t < seconds; t += FrameTime) Engine.Frame(FrameTime);
    }

    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>Taps the n-th active button of that name; one that is not interactable ignores it.</summary>
    static void Click(string name, int n)
    {
        Button button = Engine.ActiveObjects().Select(o => o.GetComponent<Button>()).Where(b => b != null && b.name == name).ElementAtOrDefault(n);
        if (button == null) Console.WriteLine("no button " + name + " " + n);
        else if (button.interactable) button.onClick.Invoke();
    }

    static void Drag(Vector3 from, Vector3 to)
    {
        Camera camera = Camera.main;
        for (int i = 0; i <= 10; i++)
        {
            Engine.SetPointer(camera.WorldToScreenPoint(from + (to - from) * (i / 10f)), true);
            Engine.Frame(FrameTime);
        }
        Engine.SetPointer(camera.WorldToScreenPoint(to), false);
        Engine.Frame(FrameTime);
    }

    /// <summary>Each active panel with its texts and buttons, then the board while a level is played.</summary>
    public static string Screen()
    {
        var sb = new StringBuilder();
        UIManager ui = UIManager.Instance;
        for (int i = 0; i < ui.transform.childCount; i++)
        {
            var texts = new List<string>();
            var buttons = new List<(string name, string inner)>();
            Collect(ui.transform.GetChild(i), texts, buttons);
            if (texts.Count + buttons.Count == 0) continue;
            sb.AppendLine(("[" + ui.transform.GetChild(i).name + "] " + string.Join(" | ", texts)).TrimEnd());
            // A run of buttons of one name shows the name once.
            string line = "   ";
            for (int b = 0; b < buttons.Count; b++)
            {
                string inner = buttons[b].inner == "" ? "" : "[" + buttons[b].inner + "]";
                string token = (b > 0 && inner != "" && buttons[b - 1].name == buttons[b].name ? "" : buttons[b].name) + inner;
                if (line.Length + token.Length > 100) { sb.AppendLine(line); line = "   "; }
                line += " " + token;
            }
            if (buttons.Count > 0) sb.AppendLine(line);
        }
        if (ui.m_Ingame.gameObject.activeSelf) PrintBoard(sb);
        return sb.ToString();
    }

    static void Collect(Transform t, List<string> texts, List<(string, string)> buttons)
    {
        if (!t.gameObject.activeSelf || t.localScale.x == 0) return;
        Button button = t.GetComponent<Button>();
        Text text = t.GetComponent<Text>();
        if (button != null)
        {
            var inner = new List<string>();
            for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i), inner, buttons);
            buttons.Add((t.name, string.Join(", ", inner)));
            return;
        }
        if (text != null && text.text != "") texts.Add(text.text);
        for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i), texts, buttons);
    }

    /// <summary>
    /// The board a row a line: the piece colour of each cell, ^ or v for up or down, * when a piece
    /// covers it, ## an obstacle; with each row's y and each column's x. Then each piece with the
    /// position of its first cell.
    /// </summary>
    static void PrintBoard(StringBuilder sb)
    {
        GameManager game = GameManager.Instance;
        Board board = game.m_Board;
        var covered = new HashSet<(int, int)>();
        foreach (Block block in game.m_Blocks.Where(b => b.m_IsOnBoard))
            for (int i = 0; i < block.height; i++)
                for (int j = 0; j < block.width; j++)
                    if (block.map[i, j] > 0) covered.Add((block.m_BoardRow + i, block.m_BoardCol + j));
        sb.AppendLine("board:");
        for (int i = 0; i < board.height; i++)
        {
            string row = FormattableString.Invariant($"  y {board.GetTilePositionFromBoardPosition(i, 0).y,6:0.00} ");
            for (int j = 0; j < board.width; j++)
            {
                int cell = board.map[i, j];
                string s = cell == 0 ? "." : cell < 0 ? "##" : cell + ((i + j) % 2 == 0 ? "^" : "v") + (covered.Contains((i, j)) ? "*" : "");
                row += s.PadLeft(6);
            }
            sb.AppendLine(row);
        }
        sb.AppendLine("     x   " + string.Concat(Enumerable.Range(0, board.width).Select(j => FormattableString.Invariant($"{board.GetTilePositionFromBoardPosition(0, j).x,6:0.00}"))));
        foreach (Block block in game.m_Blocks)
        {
            Vector3 first = block.transform.GetChild(0).position;
            sb.AppendLine(FormattableString.Invariant($"piece {block.m_Color}: first cell at {first.x:0.00} {first.y:0.00}, ") + (block.m_IsOnBoard ? "on the board" : "in the tray"));
        }
    }
}
