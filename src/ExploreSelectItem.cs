using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One expedition: its time, grade and rewards. In the offer list it can be started (when no
/// expedition runs); as ExploreView's running expedition it counts down and is collected at 0.
/// </summary>
public class ExploreSelectItem : ItemBase
{
    private Text lblTime;
    private Text lblGrade;
    private Image picBg;
    private Transform groupReward;
    private Button btnStart;
    private Button btnCollect;

    /// <summary>
    /// Pooled reward cells, one per reward of the shown expedition.
    /// </summary>
    private List<ExploreRewardItem> listRewardItem = new List<ExploreRewardItem>();

    private ExploreData data;

    protected override void InitView()
    {
        picBg = GameTools.FindComponent<Image>(transform, "picBg");
        lblGrade = GameTools.FindComponent<Text>(transform, "lblGrade");
        lblTime = GameTools.FindComponent<Text>(transform, "lblTime");
        groupReward = transform.Find("GroupReward");
        btnStart = GameTools.FindComponent<Button>(transform, "btnStart");
        btnCollect = GameTools.FindComponent<Button>(transform, "btnCollect");
    }

    protected override void RegisterEvent()
    {
        btnStart.onClick.AddListener(OnBtnStartClick);
        btnCollect.onClick.AddListener(OnBtnCollectClick);
    }

    protected override void CancelEvent()
    {
        btnStart.onClick.RemoveAllListeners();
        btnCollect.onClick.RemoveAllListeners();
    }

    public void RefreshItem(ExploreData data)
    {
        this.data = data;
        // Offer-list copies are named by their place in the list so that each has its own path;
        // the view's running expedition keeps its name "GroupNowExplore".
        if (gameObject.name.StartsWith("ExploreSelectItem"))
        {
            gameObject.name = "ExploreSelectItem" + System.Array.IndexOf(transform.parent.GetComponentsInChildren<ExploreSelectItem>(true), this);
        }
        picBg.sprite = ResourceManager.LoadTexture(GameConfigs.DicBgImageName[data.DataTemp.GradeType] + "a");
        lblGrade.text = data.DataTemp.GradeType.ToString();

        for (int i = 0; i < listRewardItem.Count; i++)
        {
            listRewardItem[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < data.listRewardItem.Count; i++)
        {
            if (i >= listRewardItem.Count)
            {
                ExploreRewardItem item = GameObject.Instantiate(ResourceManager.LoadItem<ExploreRewardItem>("ExploreRewardItem"));
                item.transform.SetParent(groupReward, false);
                listRewardItem.Add(item);
            }
            listRewardItem[i].gameObject.SetActive(true);
            listRewardItem[i].OnRefreshItem(data.listRewardItem[i]);
        }
        OnGameTimer();
    }

    /// <summary>
    /// Redraws the time and the buttons; does nothing before an expedition is shown.
    /// </summary>
    public void OnGameTimer()
    {
        if (data == null)
        {
            return;
        }
        int time = data.IsStart ? data.Time : data.DataTemp.Data.Time;
        lblTime.text = GameTools.TimeToString(out _, out _, out _, time);
        btnStart.gameObject.SetActive(!data.IsStart);
        btnStart.interactable = Singletons<Playerinfo>.Instance.NowExploreData == null;
        btnCollect.gameObject.SetActive(data.IsStart && data.Time <= 0);
    }

    private void OnBtnStartClick()
    {
        PlaySoundManager.PlayButtonSound();
        if (data.IsStart || Singletons<Playerinfo>.Instance.NowExploreData != null)
        {
            return;
        }
        Singletons<Playerinfo>.Instance.StartExplore(data.DataTemp.Data.ID);
    }

    private void OnBtnCollectClick()
    {
        PlaySoundManager.PlayButtonSound();
        Singletons<Playerinfo>.Instance.EndExplore();
    }
}
