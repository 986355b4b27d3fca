/*
 * Runs on-screen tutorial guides by placing an animated finger on the UI element at each
 * GuideItem's path. StartGuide skips guides already played and marks the ID active. It either
 * shows a single finger or advances a multi-step guide by one step per call. CloseGuide removes
 * the fingers and can record completion in PlayerPrefs so StartGuide skips that guide afterwards.
 * It then starts the follow-up guides listed in NextID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuideManager : MonoBehaviour
{
    public static GuideManager instance;

    public List<GuideItem> listGuide = new List<GuideItem>();

    [HideInInspector]
    public List<int> listNowGuideID = new List<int>();

    /// <summary>
    /// Next step index for each active multi-step guide; it is removed on close so a restart begins
    /// at step 0.
    /// </summary>
    private Dictionary<int, int> dicNowIndex = new Dictionary<int, int>();

    public void Awake()
    {
        instance = this;
    }

    public void StartGuide(int id, bool isStart = false)
    {
        //根据id 获取配置
        if (CheckGuidePlay(id))
        {
            return;
        }
        GuideItem item = GetGuideItem(id);
        if (item == null)
            return;
        // A single guide that is already showing, or a multi-step guide whose steps are used up,
        // is left alone.
        if ((listNowGuideID.Contains(id)  && item.listGuide.Count == 0) ||  
            (item.listGuide.Count > 0 && dicNowIndex.ContainsKey(id)&& dicNowIndex[id] >= item.listGuide.Count))
        {
            return;
        }
        if (item.listGuide.Count > 0)
        {
            if (dicNowIndex.ContainsKey(id) && dicNowIndex[id] > 0 && item.listGuide[dicNowIndex[id] - 1].GuideFinger != null)
            {
                Destroy(item.listGuide[dicNowIndex[id] - 1].GuideFinger);
            }
            if (!dicNowIndex.ContainsKey(id))
            {
                dicNowIndex[id] = 0;
            }
            // Step 0 appears only when isStart is true; later calls advance. For example, with 3
            // steps, StartGuide(id, true) shows step 0, the next two calls show steps 1 and 2
            // while destroying the previous finger, and a fourth call returns at the check above.
            if (dicNowIndex[id] == 0 && isStart|| dicNowIndex[id] > 0)
            {
                CreateGuide(item.listGuide[dicNowIndex[id]]);
                dicNowIndex[id]++;
            }
        }
        else
        {
            CreateGuide(item);
        }
        if(!listNowGuideID.Contains(id))
            listNowGuideID.Add(id);
    }

    private void CreateGuide(GuideItem item)
    {
        Transform target = Singletons<ViewManager>.Instance.UIRoot.Find(item.FingerPath);

        if (target == null)
        {
            Debug.LogError("target == null");
            return;
        }

        // Made only once its target is found, so a missing target leaves no finger behind.
        GameObject guideFinger = Instantiate(ResourceManager.LoadItem<GameObject>("GuideFinger"));

        // Parented to the target so the finger moves and hides with it; anchoredPosition places it
        // half the target's height above the anchor point.
        guideFinger.transform.parent = target;

        TweenPosition tween = guideFinger.GetComponent<TweenPosition>();

        guideFinger.transform.localScale = Vector2.one;

        guideFinger.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, target.GetComponent<RectTransform>().sizeDelta.y / 2);

        // The tween moves the finger between its placed position and a point 20 units higher.
        tween.from = new Vector2(guideFinger.transform.localPosition.x, guideFinger.transform.localPosition.y);
        tween.to = new Vector2(guideFinger.transform.localPosition.x, guideFinger.transform.localPosition.y + 20);

        // Stored on the item so StartGuide and CloseGuide can destroy it later.
        item.GuideFinger = guideFinger;

        StartCoroutine(YieldSetPos(guideFinger, target, item));
    }

    IEnumerator YieldSetPos(GameObject obj, Transform target, GuideItem item)
    {
        yield return null;
    }

    public void CloseGuide(int id, bool isComplete = true)
    {
        if (!listNowGuideID.Contains(id))
            return;
        GuideItem item = GetGuideItem(id);
        if (item == null)
            return;
        if (isComplete)
        {
            // Only a completed close records the flag, so closing with isComplete false lets the
            // guide start again.
            PlayerPrefsTools.SetData(PlayerPrefsTools.GetGuideKey(id, item.IsStarByMine), true);
        }

        if (item.listGuide.Count > 0)
        {
            for (int i = item.listGuide.Count - 1; i >= 0; i--)
            {
                if (item.listGuide[i].GuideFinger != null)
                {
                    Destroy(item.listGuide[i].GuideFinger);
                }
            }
        }
        else
        {
            Destroy(item.GuideFinger);
        }
        item.GuideFinger = null;
        listNowGuideID.Remove(id);
        dicNowIndex.Remove(id);
        
        if (isComplete)
        {
            if (item.NextID != string.Empty)
            {
                // For example, NextID "12,,13" starts guides 12 and 13; empty parts are skipped.
                string[] nextid = item.NextID.Split(',');
                for (int i = 0; i < nextid.Length; i++) {
                    if (!string.IsNullOrEmpty(nextid[i])) {
                        StartGuide(int.Parse(nextid[i]));
                    }
                }
            }
            // Guide 11 also sets the shared CompleteRoleCardGuide flag.
            if (id == 11) {
                PlayerPrefsTools.SetData(GuideGameState.CompleteRoleCardGuide, true);
            }
        }
    }

    private GuideItem GetGuideItem(int id)
    {
        for (int i = 0; i < listGuide.Count; i++)
        {
            if (listGuide[i].ID == id)
            {
                return listGuide[i];
            }
        }
        return null;
    }

    public bool IsGuideNow(int id) {
        return listNowGuideID.Contains(id);
    }

    /// <summary>
    /// 是否进行过引导
    /// </summary>
    /// <param name="id">Identifier.</param>
    public bool CheckGuidePlay(int id)
    {
        GuideItem item = GetGuideItem(id);
        // An unknown ID counts as already played, so StartGuide never starts it.
        if (item == null)
            return true;
        return PlayerPrefsTools.GetBool(PlayerPrefsTools.GetGuideKey(id, item.IsStarByMine), false);
    }



}
