/*
 * Serializable highlight options for one UI element, read by tutorial steps at the same index as
 * their element lists.
 */
using System;
using UnityEngine;

[Serializable]
public class AllotmentSettings
{
    public string name = string.Empty;
    public bool useArrow = true;
    public float arrowZRotation;
    public bool useTap = true;
    public float tapZRotation;
    public bool useOutline = false;
    public Color outlineColor = Color.black;
    public int outlineRadius = 1;
    public bool animateOutline = false;
}
