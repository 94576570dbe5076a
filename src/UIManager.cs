using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stack of open window canvases. The window set to front gets a sorting order above every other
/// window, so the top of the stack is also the canvas drawn on top; destroyed canvases drop out.
/// </summary>
public static class UIManager
{
    private static readonly List<Canvas> windows = new List<Canvas>();

    public static void SetToFront(Canvas canvas)
    {
        if (canvas == null) return;
        windows.RemoveAll(c => c == null || c == canvas);
        int topOrder = canvas.sortingOrder;
        foreach (Canvas c in windows)
            if (c.sortingOrder >= topOrder) topOrder = c.sortingOrder + 1;
        canvas.sortingOrder = topOrder;
        windows.Add(canvas);
    }

    public static void Remove(Canvas canvas)
    {
        windows.RemoveAll(c => c == null || c == canvas);
    }

    public static bool isTopWindow(Canvas canvas)
    {
        windows.RemoveAll(c => c == null);
        return canvas != null && windows.Count > 0 && windows[windows.Count - 1] == canvas;
    }
}
