// Stand-in for HorizontalScrollSnap, the paged scroll control of the UI extensions: a small working
// replacement. Its content holds one child a page, each pageWidth wide, and is scrolled by moving the
// content's anchoredPosition to the left.
using System;
using UnityEngine;

public class HorizontalScrollSnap : MonoBehaviour
{
    public RectTransform content;
    public float pageWidth = 1080;

    /// <summary>0 on the first page, 1 on the last.</summary>
    public float GetPositionInPercentage()
    {
        int pages = content.childCount;
        if (pages < 2) return 0;
        return Math.Max(0, Math.Min(1, -content.anchoredPosition.x / (pageWidth * (pages - 1))));
    }
}
