/*
 * Fills two cached row lists from player state on each refresh: running boosts keyed by multiple
 * with their time left, and owned boost items keyed by ID with their count. RefreshView runs on
 * open and on every GameTimer event while open, fills rows from index 0 upward and hides any
 * cached row past the last one used. A row is looked up by child name the first time its index is
 * needed and is reused after that. listShowItem is rebuilt in step with the owned rows, so a Use
 * click on row i hands listShowItem[i] to GroupUsePrompt.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The income boosts: the running ones with their time left and the total multiple, and the owned
/// boost items, each with a Use button that asks through GroupUsePrompt.
/// </summary>
public class StrengthenItemView : ViewBase
{
    private Button btnClose;
    private Text lblAllMultiple;
    private Transform groupUse;
    private Transform groupItem;
    private GroupUsePrompt groupUsePrompt;

    /// <summary>
    /// Rows of the running boosts, "GroupUse/Item0" and on.
    /// </summary>
    private List<UseInfo> listUseInfo = new List<UseInfo>();
    /// <summary>
    /// Rows of the owned items, "GroupItem/Item0" and on.
    /// </summary>
    private List<ItemInfo> listItemInfo = new List<ItemInfo>();
    /// <summary>
    /// The item shown in each owned row, by row index.
    /// </summary>
    private List<StrengthenItemDataItem> listShowItem = new List<StrengthenItemDataItem>();

    protected override void InitView()
    {
        btnClose = GameTools.FindComponent<Button>(transform, "btnClose");
        lblAllMultiple = GameTools.FindComponent<Text>(transform, "GroupUse/lblAllMultiple");
        groupUse = transform.Find("GroupUse");
        groupItem = transform.Find("GroupItem");
        groupUsePrompt = GameTools.FindComponent<GroupUsePrompt>(transform, "GroupUsePrompt");
    }

    protected override void RegisterEvent()
    {
        btnClose.onClick.AddListener(OnBtnCloseClick);
    }

    protected override void CancelEvent()
    {
        btnClose.onClick.RemoveAllListeners();
        // Use buttons get their listeners in GetItemInfo rather than in RegisterEvent, so each
        // cached row is cleared here.
        for (int i = 0; i < listItemInfo.Count; i++)
        {
            listItemInfo[i].btnUse.onClick.RemoveAllListeners();
        }
    }

    public override void OnOpen(params object[] value)
    {
        base.OnOpen(value);
        // Subscribed in OnOpen and dropped in OnClose, so the timer redraws the view only while it
        // is open.
        EventDispatcher.Instance.AddListenerTrigger("GameTimer", OnGameTimer);
        // The prompt starts hidden on every open, whatever state it was left in.
        groupUsePrompt.gameObject.SetActive(false);
        RefreshView();
    }

    public override void OnClose()
    {
        base.OnClose();
        EventDispatcher.Instance.RemoveListenerTrigger("GameTimer", OnGameTimer);
    }

    private void OnGameTimer(object value)
    {
        RefreshView();
    }

    private void RefreshView()
    {
        Playerinfo player = Singletons<Playerinfo>.Instance;
        lblAllMultiple.text = "x" + player.AllMultiple;

        // Running boosts: a positive time left, or -10 for good.
        int count = 0;
        foreach (var item in player.DicUseStrengthenItem)
        {
            // Skips expired or zero entries: a value of 5 is shown, 0 or -3 is skipped, and -10 is
            // shown as Forever.
            if (item.Value <= 0 && item.Value != -10)
            {
                continue;
            }
            UseInfo info = GetUseInfo(count++);
            info.obj.SetActive(true);
            // The key is the boost's multiple; it picks the icon and is also the label, e.g. key 2
            // shows x2.
            info.picIcon.sprite = ResourceManager.LoadTexture(GameConfigs.DicStrengthenItemIcon[item.Key]);
            info.lblMultiple.text = "x" + item.Key;
            info.lblTime.text = item.Value == -10 ? "Forever" : GameTools.TimeToString(out _, out _, out _, item.Value);
        }
        // Rows cached by an earlier refresh that had more entries are hidden, not destroyed.
        for (int i = count; i < listUseInfo.Count; i++)
        {
            listUseInfo[i].obj.SetActive(false);
        }

        // Owned items with at least one left.
        listShowItem.Clear();
        StrengthenItemDataModule module = Singletons<DataModuleManger>.Instance.GetDataModule<StrengthenItemDataModule>();
        foreach (var item in player.DicStrengthenItem)
        {
            StrengthenItemDataItem data = module.GetDataByID(item.Key);
            // Items with no count left, or whose ID has no row in the table, take no row.
            if (item.Value <= 0 || data == null)
            {
                continue;
            }
            // Fetched at the index listShowItem is about to receive, so row i and listShowItem[i]
            // always match.
            ItemInfo info = GetItemInfo(listShowItem.Count);
            listShowItem.Add(data);
            info.obj.SetActive(true);
            info.picIcon.sprite = ResourceManager.LoadTexture(data.Data.Icon);
            info.lblName.text = data.Data.Name;
            info.lblNum.text = "x" + item.Value;
        }
        for (int i = listShowItem.Count; i < listItemInfo.Count; i++)
        {
            listItemInfo[i].obj.SetActive(false);
        }
    }

    private UseInfo GetUseInfo(int index)
    {
        if (index < listUseInfo.Count)
        {
            return listUseInfo[index];
        }
        UseInfo info = new UseInfo();
        // Precondition: GroupUse holds a child named "Item" plus this index for every row needed;
        // Transform.Find returns null otherwise.
        info.obj = groupUse.Find("Item" + index).gameObject;
        info.picIcon = GameTools.FindComponent<Image>(info.obj.transform, "picIcon");
        info.lblMultiple = GameTools.FindComponent<Text>(info.obj.transform, "lblMultiple");
        info.lblTime = GameTools.FindComponent<Text>(info.obj.transform, "lblTime");
        listUseInfo.Add(info);
        return info;
    }

    private ItemInfo GetItemInfo(int index)
    {
        if (index < listItemInfo.Count)
        {
            return listItemInfo[index];
        }
        ItemInfo info = new ItemInfo();
        info.obj = groupItem.Find("Item" + index).gameObject;
        info.picIcon = GameTools.FindComponent<Image>(info.obj.transform, "picIcon");
        info.lblName = GameTools.FindComponent<Text>(info.obj.transform, "lblName");
        info.lblNum = GameTools.FindComponent<Text>(info.obj.transform, "lblNum");
        info.btnUse = GameTools.FindComponent<Button>(info.obj.transform, "btnUse");
        // The listener is added once, when the row is first cached, and captures the index rather
        // than an item, so a click uses whatever item the last refresh put in that row.
        info.btnUse.onClick.AddListener(() => OnBtnUseClick(index));
        listItemInfo.Add(info);
        return info;
    }

    private void OnBtnUseClick(int index)
    {
        PlaySoundManager.PlayButtonSound();
        // listShowItem holds one entry per visible owned row, in row order, so the clicked row's
        // index selects its item.
        groupUsePrompt.Open(listShowItem[index]);
    }

    /// <summary>
    /// Widgets of one running boost row.
    /// </summary>
    private class UseInfo
    {
        public GameObject obj;
        public Image picIcon;
        public Text lblMultiple;
        public Text lblTime;
    }

    /// <summary>
    /// Widgets of one owned item row.
    /// </summary>
    private class ItemInfo
    {
        public GameObject obj;
        public Image picIcon;
        public Text lblName;
        public Text lblNum;
        public Button btnUse;
    }
}
