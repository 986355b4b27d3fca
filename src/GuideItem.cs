/*
 * Serializable settings for one guide: the UI path where its finger appears, comma-separated
 * follow-up IDs, and optional ordered sub-steps.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class GuideItem
{
    public int ID;

    public string Des;

    public string FingerPath;

    [HideInInspector]
    public GameObject GuideFinger;

    public string NextID;

    [Tooltip("是否是矿区内引导")]
    public bool IsStarByMine;

	// 分步引导，按顺序逐个显示手指
	public List<GuideItem> listGuide = new List<GuideItem>();
}
