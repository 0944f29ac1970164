/*
 * Serializable per-language layout settings for a label: position, scale, width limit and
 * alignment.
 */
using System;
using UnityEngine;

[Serializable]
public class LocalizeData
{
    public Language language = Language.ZH_CN;
    public Vector3 localPosition;
    public int maxWidth = 1000;
    public MultiAlignment alignment = MultiAlignment.center;
    public Vector3 localScale = Vector3.one;
}
