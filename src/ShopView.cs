/*
 * Drives the shop screen. On open it fills the gold and diamond labels and shows or hides the
 * gift, diamond, strengthen-item, box and science-coin sections from player state, shop config and
 * saved flags, filling each list from a pool of reused item objects. Gold, diamond and saved-flag
 * events keep the labels and the limited-time gift current while the view is open; OnOpen
 * subscribes to them and OnClose unsubscribes. A buy dialog keeps the chosen item in
 * preBuyShopItem between ShowGroupInfo and the Yes click, which checks diamonds, deducts the
 * price, grants the item and hides the dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DataModule;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Component references are resolved once in InitView by fixed hierarchy paths, so renaming or
/// moving a child in the prefab breaks the lookup. The item lists below act as pools that grow but
/// never shrink.
/// </summary>
public class ShopView : ViewBase
{
    #region 组件获取
    /// <summary>
    /// 金币文本
    /// </summary>
    private Text lblGold;
    /// <summary>
    /// 钻石文本
    /// </summary>
    private Text lblDiamond;

    /// <summary>
    /// 关闭按钮
    /// </summary>
    private Button btnClose;

    /// <summary>
    /// 限时礼包组
    /// </summary>
    private Transform groupLimitedTimeGift;
    /// <summary>
    /// 限时礼包
    /// </summary>
    private ShopLimitedTimeGift LimitedTimeGift;

    /// <summary>
    /// 钻石组
    /// </summary>
    private Transform groupDiamond;
    /// <summary>
    /// 钻石父节点
    /// </summary>
    private Transform diamondParent;
    /// <summary>
    /// 钻石礼包
    /// </summary>
    private ShopDiamondGift DiamondGift;

    /// <summary>
    /// 强化道具组
    /// </summary>
    private Transform groupStrengthenItem;
    /// <summary>
    /// 强化道具礼包
    /// </summary>
    private ShopStrengthenItemGift StrengthenItemGift;

    /// <summary>
    /// 宝箱道具组
    /// </summary>
    private Transform groupBoxItem;

    /// <summary>
    /// 科技币道具组
    /// </summary>
    private Transform groupScienceCoinItem;

    /// <summary>
    /// 强化道具父节点
    /// </summary>
    private Transform strengthenItemParent;
    /// <summary>
    /// 宝箱道具父节点
    /// </summary>
    private Transform boxItemParent;
    /// <summary>
    /// 科技币道具父节点
    /// </summary>
    private Transform scienceCoinItemParent;

    /// <summary>
    /// 购买确认组
    /// </summary>
    private Transform groupInfo;
    /// <summary>
    /// 关闭购买按钮
    /// </summary>
    private Button btnInfoClose;
    /// <summary>
    /// 购买道具描述文本
    /// </summary>
    private Text lblInfoDes;
    /// <summary>
    /// 购买道具图标
    /// </summary>
    private Image picInfoIcon;
    /// <summary>
    /// 购买道具描述文本
    /// </summary>
    private Text lblInfoBuy;
    /// <summary>
    /// 购买道具按钮
    /// </summary>
    private Button btnInfoYes;
    /// <summary>
    /// 购买数量组件
    /// </summary>
    private GameObject groupInfoNum;
    /// <summary>
    /// 购买数量文本
    /// </summary>
    private Text lblInfoNum;

    /// <summary>
    /// 宝箱组
    /// </summary>
    private GroupBoxInfo groupBoxInfo;

    /// <summary>
    /// 使用提示组件
    /// </summary>
    private GroupUsePrompt groupUsePrompt;

    /// <summary>
    /// 内容
    /// </summary>
    private RectTransform content;

    #endregion

    /// <summary>
    /// Makes only the first YieldSetPos run on this instance wait 0.5 seconds; every later run
    /// waits 0.1 seconds.
    /// </summary>
    private bool isFirst = true;
    /// <summary>
    /// 钻石礼包集合
    /// </summary>
    private List<ShopDiamondItem> listShopDiamondItem = new List<ShopDiamondItem>();
    /// <summary>
    /// 强化道具集合
    /// </summary>
    private List<ShopStrengthenItem> listShopStrengthenItem = new List<ShopStrengthenItem>();
    /// <summary>
    /// 宝箱道具集合
    /// </summary>
    private List<ShopBoxItem> listShopBoxItem = new List<ShopBoxItem>();
    /// <summary>
    /// 科技币道具集合
    /// </summary>
    private List<ShopScienceCoinItem> listShopScienceCoinItem = new List<ShopScienceCoinItem>();

    /// <summary>
    /// 预购买的商品
    /// </summary>
    private ShopItemBase preBuyShopItem;

    protected override void InitView()
    {
        lblGold = GameTools.FindComponent<Text>(transform, "GroupTop/GroupGold/picBg/lblValue");
        lblDiamond = GameTools.FindComponent<Text>(transform, "GroupTop/GroupDiamond/picBg/lblValue");

        // Each section has a group root, which is shown or hidden as a whole, and a GroupList
        // child that receives pooled item instances.
        groupLimitedTimeGift = transform.Find("Scroll View/Viewport/Content/GroupLimitedTimeGift");
        LimitedTimeGift = GameTools.FindComponent<ShopLimitedTimeGift>(transform, "Scroll View/Viewport/Content/GroupLimitedTimeGift/LimitedTimeGift");

        groupDiamond = transform.Find("Scroll View/Viewport/Content/GroupDiamond");
        diamondParent = transform.Find("Scroll View/Viewport/Content/GroupDiamond/GroupList");
        DiamondGift = GameTools.FindComponent<ShopDiamondGift>(transform, "Scroll View/Viewport/Content/GroupDiamond/DiamondGift");

        StrengthenItemGift = GameTools.FindComponent<ShopStrengthenItemGift>(transform, "Scroll View/Viewport/Content/GroupStrengthenItem/StrengthenItemGift");

        btnClose = GameTools.FindComponent<Button>(transform, "GroupTop/btnClose");

        groupStrengthenItem = transform.Find("Scroll View/Viewport/Content/GroupStrengthenItem");

        groupBoxItem = transform.Find("Scroll View/Viewport/Content/GroupBoxItem");
        groupScienceCoinItem = transform.Find("Scroll View/Viewport/Content/GroupScienceCoinItem");

        strengthenItemParent = transform.Find("Scroll View/Viewport/Content/GroupStrengthenItem/GroupList");
        boxItemParent = transform.Find("Scroll View/Viewport/Content/GroupBoxItem/GroupList");
        scienceCoinItemParent = transform.Find("Scroll View/Viewport/Content/GroupScienceCoinItem/GroupList");
        content = GameTools.FindComponent<RectTransform>(transform, "Scroll View/Viewport/Content");

        groupInfo = transform.Find("GroupBuyInfo");
        btnInfoClose = GameTools.FindComponent<Button>(transform, "GroupBuyInfo/picMask");
        lblInfoDes = GameTools.FindComponent<Text>(transform, "GroupBuyInfo/GroupInfo/lblDes");
        picInfoIcon = GameTools.FindComponent<Image>(transform, "GroupBuyInfo/GroupInfo/picIcon");
        lblInfoBuy = GameTools.FindComponent<Text>(transform, "GroupBuyInfo/GroupInfo/lblBuy");
        btnInfoYes = GameTools.FindComponent<Button>(transform, "GroupBuyInfo/GroupInfo/btnYes");
        // Transform.Find returns null when the path is missing, so reading .gameObject here throws
        // a NullReferenceException instead of leaving a null field.
        groupInfoNum = transform.Find("GroupBuyInfo/GroupInfo/GroupNum").gameObject;
        lblInfoNum = GameTools.FindComponent<Text>(transform, "GroupBuyInfo/GroupInfo/GroupNum/lblNum");

        groupBoxInfo = GameTools.FindComponent<GroupBoxInfo>(transform, "GroupBoxInfo");

        groupUsePrompt = GameTools.FindComponent<GroupUsePrompt>(transform, "GroupUsePrompt");

        // The three dialogs start hidden; a buy click shows them.
        groupInfo.gameObject.SetActive(false);
        groupBoxInfo.gameObject.SetActive(false);
        groupUsePrompt.gameObject.SetActive(false);
    }

    /// <summary>
    /// Adds the three button handlers that CancelEvent removes; RemoveAllListeners there also drops
    /// any other listener on these buttons.
    /// </summary>
    protected override void RegisterEvent()
    {
        btnClose.onClick.AddListener(OnBtnShopCloseClick);
        btnInfoYes.onClick.AddListener(OnBtnInfoYesClick);
        btnInfoClose.onClick.AddListener(OnBtnInfoCloseClick);
    }

    protected override void CancelEvent()
    {
        btnClose.onClick.RemoveAllListeners();
        btnInfoYes.onClick.RemoveAllListeners();
        btnInfoClose.onClick.RemoveAllListeners();
    }

    public override void OnOpen(object[] value)
    {
        base.OnOpen(value);

        EventDispatcher.Instance.AddListenerTrigger("OnGoldChange", OnGoldChange);
        EventDispatcher.Instance.AddListenerTrigger("OnDiamondChange", OnDiamondChange);
        EventDispatcher.Instance.AddListenerTrigger("OnSaveData_Bool", OnSaveData_Bool);

        // Called once directly so the labels show current values before any change event arrives;
        // both handlers ignore their argument.
        OnGoldChange(null);
        OnDiamondChange(null);

        // The gift, diamond and strengthen sections refresh on every open. The box and
        // science-coin sections refresh only when their saved flag is set, and otherwise stay
        // hidden.
        RefreshGift();
        RefreshDiamond();
        RefreshStrengthen();

        bool isOpenBoxItem = PlayerPrefsTools.GetBool(GuideGameState.OpenTenMiner);
        groupBoxItem.gameObject.SetActive(isOpenBoxItem);
        if (isOpenBoxItem)
        {
            RefreshBoxItem();
        }

        bool isOpenScienceCoinItem = PlayerPrefsTools.GetBool(GuideGameState.OpenFiveMiner);
        groupScienceCoinItem.gameObject.SetActive(isOpenScienceCoinItem);
        if (isOpenScienceCoinItem)
        {
            RefreshScienceCoinItem();
        }

        // The scroll position is set only when CheckGuidePlay(7) returns false; otherwise the
        // content keeps its current position.
        if (!GuideManager.instance.CheckGuidePlay(7))
        {
            StartCoroutine(YieldSetPos());
        }
    }

    IEnumerator YieldSetPos()
    {
        // The wait comes before the counting, so the visibility read below includes any change
        // made during the delay, such as a RefreshGift from a saved-flag event.
        if (isFirst)
        {
            isFirst = false;
            yield return new WaitForSeconds(0.5f);
        }
        else
        {
            yield return new WaitForSeconds(0.1f);
        }

        // Counts the visible gift entries: the limited-time group root, and the diamond and
        // strengthen gift objects themselves.
        int count = 0;
        if (groupLimitedTimeGift.gameObject.activeSelf)
        {
            count++;
        }

        if (DiamondGift.gameObject.activeSelf)
        {
            count++;
        }

        if (StrengthenItemGift.gameObject.activeSelf)
        {
            count++;
        }

        // Maps 0 to 3 visible entries to a fixed y offset. For example, with the diamond and
        // strengthen gifts visible but the limited-time group hidden, count is 2 and y is 2650.
        // When the Vector3 is assigned to the Vector2 anchoredPosition, its z is dropped.
        switch (count)
        {
            case 0:
                //重置位置
                content.anchoredPosition = new Vector3(0, 1580f);
                break;
            case 1:
                //重置位置
                content.anchoredPosition = new Vector3(0, 2547);
                break;
            case 2:
                //重置位置
                content.anchoredPosition = new Vector3(0, 2650);
                break;
            case 3:
                //重置位置
                content.anchoredPosition = new Vector3(0, 3555);
                break;
        }
    }

    public override void OnClose()
    {
        base.OnClose();

        // Removes the same three handlers that OnOpen added, so a closed view stops reacting to
        // gold, diamond and saved-flag events.
        EventDispatcher.Instance.RemoveListenerTrigger("OnGoldChange", OnGoldChange);
        EventDispatcher.Instance.RemoveListenerTrigger("OnDiamondChange", OnDiamondChange);
        EventDispatcher.Instance.RemoveListenerTrigger("OnSaveData_Bool", OnSaveData_Bool);
    }

    private void OnSaveData_Bool(object value)
    {
        // A payload that is not a string makes this cast throw an InvalidCastException.
        string key = (string)value;
        // Only the OpenThirdMiner flag matters here, because RefreshGift reads it to decide
        // whether the limited-time gift can show.
        if (key == GuideGameState.OpenThirdMiner)
        {
            //刷新限时礼包
            RefreshGift();
        }
    }

    private void OnGoldChange(object value)
    {
        lblGold.text = GameTools.GoldToString(Singletons<Playerinfo>.Instance.Gold);
    }

    private void OnDiamondChange(object value)
    {
        lblDiamond.text = Singletons<Playerinfo>.Instance.Diamond.ToString();
    }

    /// <summary>
    /// 刷新钻石
    /// </summary>
    private void RefreshDiamond()
    {
        // Config entries come from ShopConfigModule rather than ShopDataModule, which the other
        // lists use.
        List<ShopConfigDataItem> listItem = Singletons<DataModuleManger>.Instance.GetDataModule<ShopConfigModule>().listShopConfigData;
        // Hides every pooled entry first, so pooled entries beyond the number of matching configs
        // stay hidden.
        for (int i = 0; i < listShopDiamondItem.Count; i++)
        {
            listShopDiamondItem[i].gameObject.SetActive(false);
        }

        int k = 0;
        for (int i = 0; i < listItem.Count; i++)
        {
            // Only config entries with ID below 7 are listed; IDs 7, 8 and 9 are fetched one by
            // one in RefreshGift. k counts matches separately from i. If the list holds IDs 1 to 9
            // in order, i runs 0 to 8 while k fills slots 0 to 5.
            if (listItem[i].Data.ID < 7)
            {
                if (k >= listShopDiamondItem.Count)
                {
                    // Assigning transform.parent keeps the world transform, so local position and
                    // scale are reset afterwards to place the item at the parent's origin at unit
                    // scale.
                    ShopDiamondItem item = GameObject.Instantiate(ResourceManager.LoadItem<ShopDiamondItem>("ShopDiamondItem"));
                    item.transform.parent = diamondParent;
                    item.transform.localPosition = Vector3.zero;
                    item.transform.localScale = Vector3.one;
                    item.RefreshItem(listItem[i]);
                    listShopDiamondItem.Add(item);
                }
                else
                {
                    listShopDiamondItem[k].gameObject.SetActive(true);
                    listShopDiamondItem[k].RefreshItem(listItem[i]);
                }

                k++;
            }
        }
    }

    #region 礼包
    /// <summary>
    /// Each of the three gifts is hidden once the player owns it. Otherwise its entry is refreshed
    /// from a fixed config ID: 7, 8 or 9.
    /// </summary>
    public void RefreshGift()
    {
        //限时礼包
        if (Singletons<Playerinfo>.Instance.IsBuyLimitedTimeGiftTime)
        {
            groupLimitedTimeGift.gameObject.SetActive(false);
        }
        else if (PlayerPrefsTools.GetBool(GuideGameState.OpenThirdMiner))
        {
            // Even with the flag set, the gift shows only while LimitedTimeGiftTime is above 0; a
            // value of 0 or less hides it.
            bool isShow = Singletons<Playerinfo>.Instance.LimitedTimeGiftTime > 0;
            groupLimitedTimeGift.gameObject.SetActive(isShow);
            if (isShow)
            {
                LimitedTimeGift.RefreshItem(Singletons<DataModuleManger>.Instance.GetDataModule<ShopConfigModule>().GetConfigDataByID(7));
            }
        }
        else
        {
            groupLimitedTimeGift.gameObject.SetActive(false);
        }

        //钻石礼包
        DiamondGift.gameObject.SetActive(!Singletons<Playerinfo>.Instance.IsBuyDiamondGift);
        if (!Singletons<Playerinfo>.Instance.IsBuyDiamondGift)
        {
            DiamondGift.RefreshItem(Singletons<DataModuleManger>.Instance.GetDataModule<ShopConfigModule>().GetConfigDataByID(8));
        }

        //道具礼包
        StrengthenItemGift.gameObject.SetActive(!Singletons<Playerinfo>.Instance.IsBuyStrengthenItemGift);
        if (!Singletons<Playerinfo>.Instance.IsBuyStrengthenItemGift)
        {
            StrengthenItemGift.RefreshItem(Singletons<DataModuleManger>.Instance.GetDataModule<ShopConfigModule>().GetConfigDataByID(9));
        }
    }
    #endregion

    /// <summary>
    /// 刷新
    /// </summary>
    private void RefreshStrengthen()
    {
        // A missing StrengthenItem key and an empty list both hide the section and return before
        // the pool is touched, so pooled entries keep their last data while hidden.
        List<ShopItemData> listData = null;
        if (Singletons<DataModuleManger>.Instance.GetDataModule<ShopDataModule>().dicShopItem.ContainsKey(ShopType.StrengthenItem))
        {
            listData = Singletons<DataModuleManger>.Instance.GetDataModule<ShopDataModule>().dicShopItem[ShopType.StrengthenItem];
        }
        if (listData == null)
        {
            groupStrengthenItem.gameObject.SetActive(false);
            return;
        }

        groupStrengthenItem.gameObject.SetActive(listData.Count > 0);

        if (listData.Count <= 0)
        {
            return;
        }

        for (int i = 0; i < listShopStrengthenItem.Count; i++)
        {
            listShopStrengthenItem[i].gameObject.SetActive(false);
        }

        // Pool slot i always shows listData[i]. If the data grows from 3 to 5 entries, slots 3 and
        // 4 are instantiated and appended.
        for (int i = 0; i < listData.Count; i++)
        {
            if (i >= listShopStrengthenItem.Count)
            {
                ShopStrengthenItem item = GameObject.Instantiate(ResourceManager.LoadItem<ShopStrengthenItem>("ShopStrengthenItem"));
                item.transform.parent = strengthenItemParent;
                item.transform.localScale = Vector2.one;
                item.transform.localPosition = Vector2.zero;
                item.RefreshItem(listData[i]);
                listShopStrengthenItem.Add(item);
            }
            else
            {
                listShopStrengthenItem[i].gameObject.SetActive(true);
                listShopStrengthenItem[i].RefreshItem(listData[i]);
            }
        }
    }

    /// <summary>
    /// 刷新
    /// </summary>
    private void RefreshBoxItem()
    {
        // Follows the same pattern as RefreshStrengthen, using the BoxItem list and its own pool
        // and parent.
        List<ShopItemData> listData = null;
        if (Singletons<DataModuleManger>.Instance.GetDataModule<ShopDataModule>().dicShopItem.ContainsKey(ShopType.BoxItem))
        {
            listData = Singletons<DataModuleManger>.Instance.GetDataModule<ShopDataModule>().dicShopItem[ShopType.BoxItem];
        }
        if (listData == null)
        {
            groupBoxItem.gameObject.SetActive(false);
            return;
        }
        groupBoxItem.gameObject.SetActive(listData.Count > 0);

        if (listData.Count <= 0)
        {
            return;
        }

        for (int i = 0; i < listShopBoxItem.Count; i++)
        {
            listShopBoxItem[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < listData.Count; i++)
        {
            if (i >= listShopBoxItem.Count)
            {
                ShopBoxItem item = GameObject.Instantiate(ResourceManager.LoadItem<ShopBoxItem>("ShopBoxItem"));
                item.transform.parent = boxItemParent;
                item.transform.localScale = Vector2.one;
                item.transform.localPosition = Vector2.zero;
                item.RefreshItem(listData[i]);
                listShopBoxItem.Add(item);
            }
            else
            {
                listShopBoxItem[i].gameObject.SetActive(true);
                listShopBoxItem[i].RefreshItem(listData[i]);
            }
        }
    }

    /// <summary>
    /// 刷新
    /// </summary>
    private void RefreshScienceCoinItem()
    {
        // Unlike the other lists, this one has no empty-data check. An empty mainland list leaves
        // every pooled entry hidden while the group itself stays as OnOpen set it.
        for (int i = 0; i < listShopScienceCoinItem.Count; i++)
        {
            listShopScienceCoinItem[i].gameObject.SetActive(false);
        }

        List<MainlandDataItem> listData = Singletons<DataModuleManger>.Instance.GetDataModule<MainlandDataModule>().listData;
        int index = 0;
        // Each mainland gets two consecutive entries, quantity 1 and then 10, with index counting
        // across both loops. Three mainlands fill slots 0 to 5 as mainland 0 ×1, mainland 0 ×10,
        // mainland 1 ×1, and so on.
        for (int i = 0; i < listData.Count; i++)
        {
            for (int j = 0; j < 2; j++)
            {
                if (index >= listShopScienceCoinItem.Count)
                {
                    ShopScienceCoinItem item = GameObject.Instantiate(ResourceManager.LoadItem<ShopScienceCoinItem>("ShopScienceCoinItem"));
                    // The GameObject name carries the slot index, and reused slots are renamed to
                    // match their current slot.
                    item.gameObject.name = "ShopScienceCoinItem" + index;
                    item.transform.parent = scienceCoinItemParent;
                    item.transform.localScale = Vector2.one;
                    item.transform.localPosition = Vector2.zero;
                    item.RefreshItem(listData[i].Data.ID, (j == 0) ? 1 : 10);
                    listShopScienceCoinItem.Add(item);
                }
                else
                {
                    listShopScienceCoinItem[index].gameObject.name = "ShopScienceCoinItem" + index;
                    listShopScienceCoinItem[index].gameObject.SetActive(true);
                    listShopScienceCoinItem[index].RefreshItem(listData[i].Data.ID, (j == 0) ? 1 : 10);
                }

                index++;
            }
        }
    }

    #region 购买确认界面
    /// <summary>
    /// 显示界面
    /// </summary>
    /// <param name="isShow"></param>
    /// <param name="shop"></param>
    public void ShowGroupInfo(bool isShow, ShopItemBase shop = null)
    {
        // The item is stored even when hiding. The default null argument clears preBuyShopItem, so
        // a later Yes click does nothing until the dialog is shown again with an item.
        groupInfo.gameObject.SetActive(isShow);
        preBuyShopItem = shop;

        if (isShow)
        {
            // Only ShopScienceCoinItem and ShopStrengthenItem fill the dialog fields. The quantity
            // row and the description line are toggled so that each type shows one of them.
            if (shop is ShopScienceCoinItem)
            {
                groupInfoNum.SetActive(true);
                lblInfoDes.gameObject.SetActive(false);
                ShopScienceCoinItem item = shop as ShopScienceCoinItem;
                lblInfoNum.text = "x" + item.num;
                picInfoIcon.sprite = ResourceManager.LoadTextureByMainland("ScienceCoinIcon", item.mainlandID);
                // The price is 200 diamonds per coin, the same rate OnBtnInfoYesClick charges; for
                // example, num 10 shows 2000.
                lblInfoBuy.text = "Buy for          " + (200 * item.num) + "?";
            }
            else if (shop is ShopStrengthenItem)
            {
                groupInfoNum.SetActive(false);
                lblInfoDes.gameObject.SetActive(true);
                ShopStrengthenItem item = shop as ShopStrengthenItem;
                string hour, minute, second;
                // The out parameters of TimeToString are not used here; only its returned string
                // goes into the description.
                lblInfoDes.text = item.DataTemp.Data.Multiple + "x income for " + GameTools.TimeToString(out hour, out minute, out second, item.DataTemp.Data.Time) + " in all farmer";
                picInfoIcon.sprite = ResourceManager.LoadTexture(item.DataTemp.Data.Icon);
                // Shows a price of 0 for ItemID 3001 while CheckGuidePlay(7) returns false;
                // otherwise shows the configured DiamondPrice.
                if (item.ShopData.Data.ItemID == 3001 && !GuideManager.instance.CheckGuidePlay(7))
                {
                    lblInfoBuy.text = "Buy for          0?";
                }
                else
                {
                    lblInfoBuy.text = "Buy for          " + item.ShopData.Data.DiamondPrice + "?";
                }
            }
        }
    }

    /// <summary>
    /// Reads preBuyShopItem, which ShowGroupInfo set. Types other than the two handled here do
    /// nothing.
    /// </summary>
    private void OnBtnInfoYesClick()
    {
        if (preBuyShopItem != null)
        {
            if (preBuyShopItem is ShopScienceCoinItem)
            {
                ShopScienceCoinItem item = preBuyShopItem as ShopScienceCoinItem;
                // For example, buying 10 coins needs at least 2000 diamonds. With fewer, only the
                // lack-of-diamonds tip is shown and the dialog stays open with its item.
                if (Singletons<Playerinfo>.Instance.Diamond >= 200 * item.num)
                {
                    Singletons<Playerinfo>.Instance.Diamond -= 200 * item.num;
                    Singletons<Playerinfo>.Instance.AddScienceCoin(item.mainlandID, item.num);
                    // OnBtnInfoCloseClick plays the button sound and hides the dialog, which
                    // clears preBuyShopItem. The local item keeps the reference for the logging
                    // below.
                    OnBtnInfoCloseClick();
                    PlaySoundManager.Instance.PlayAudio("BuySuccess");
                    ShowGroupInfo(false);

                    // Logged as mainlandID_num, for example "2_10" for ten coins of mainland 2.
                    SDKManager.LogEvent("Itemnum", item.mainlandID + "_" + item.num);
                    SDKManager.LogQuest(item.mainlandID, QuestStatus.START, QuestType.MAIN, "Itemnum", item.num.ToString()
                    );
                }
                else
                {
                    TipsView.ShowTips(GameConfigs.Tip_LackOfDiamonds);
                }
            }
            else if (preBuyShopItem is ShopStrengthenItem)
            {
                ShopStrengthenItem item = preBuyShopItem as ShopStrengthenItem;
                // The price comes from the shop data and is set to 0 when the template ID is 3001
                // while CheckGuidePlay(7) returns false.
                int price = item.ShopData.Data.DiamondPrice;
                //免费
                if (item.DataTemp.Data.ID == 3001 && !GuideManager.instance.CheckGuidePlay(7))
                {
                    price = 0;
                }

                // A price of 0 passes this check even when the player has 0 diamonds.
                if (Singletons<Playerinfo>.Instance.Diamond >= price)
                {
                    Singletons<Playerinfo>.Instance.Diamond -= price;
                    // Each confirmed purchase grants exactly one item of this ItemID.
                    Singletons<Playerinfo>.Instance.AddStrengthenItem(item.ShopData.Data.ItemID, 1);

                    PlaySoundManager.Instance.PlayAudio("BuySuccess");

                    //免费时刷新界面
                    if (price == 0)
                    {
                        RefreshStrengthen();
                    }

                    ShowGroupInfo(false);

                    //打开礼提示
                    bool isGuide = item.ShopData.Data.ItemID == 3001 && !GuideManager.instance.CheckGuidePlay(7);
                    // isGuide is a local that the close callback captures, so the callback uses
                    // the value taken at purchase time instead of rechecking the guide after
                    // CloseGuide(7) and StartGuide(10) below.
                    var winfo = new WindownBoxView.WindowInfo();
                    winfo.titleName = "You bought:";
                    winfo.isBigIcon = false;
                    winfo.iconName = item.DataTemp.Data.Icon;
                    winfo.isDes = true;
                    winfo.desInfo = item.DataTemp.Data.Name + " Income Boost";
                    // The use prompt opens only after the purchase window closes, and only when
                    // isGuide is false.
                    WindownBoxView window = Singletons<ViewManager>.Instance.OpenView<WindownBoxView>(winfo);
                    window.CloseCallBack = () =>
                    {
                        if (!isGuide)
                        {
                            groupUsePrompt.Open(item.DataTemp);
                        }
                    };

                    SDKManager.LogEvent("Itemnum", item.ShopData.Data.ItemID.ToString());
                    SDKManager.LogQuest(item.ShopData.Data.ItemID, QuestStatus.START, QuestType.MAIN, "Itemnum", string.Empty);

                    // Guide 7 is closed and guide 10 is started after every successful strengthen
                    // purchase, whether or not it was guided.
                    GuideManager.instance.CloseGuide(7);
                    GuideManager.instance.StartGuide(10);

                    //刷新
                    if (isGuide)
                    {
                        // When the price is 0 and isGuide is also true, RefreshStrengthen runs
                        // twice for one purchase.
                        RefreshStrengthen();
                    }
                }
                else
                {
                    TipsView.ShowTips(GameConfigs.Tip_LackOfDiamonds);
                }
            }
        }
    }

    private void OnBtnInfoCloseClick()
    {
        PlaySoundManager.PlayButtonSound();
        ShowGroupInfo(false);
    }
    #endregion

    #region 宝箱界面
    /// <summary>
    /// Hands off to the GroupBoxInfo component. item and price are used only when showing, so a
    /// call that hides it may pass any values.
    /// </summary>
    public void ShowGroupBoxInfo(bool isShow, BoxItemDataItem item, int price)
    {
        if (isShow)
        {
            groupBoxInfo.OnOpen(item, price);
        }
        else
        {
            groupBoxInfo.OnClose();
        }
    }
    #endregion

    private void OnBtnShopCloseClick()
    {
        // Closing the view and starting guide 12 both run inside the LoadMask callback, so the
        // shop stays open until LoadMask invokes it.
        LoadMask.Load(() =>
        {
            OnBtnCloseClick();
            GuideManager.instance.StartGuide(12, false);
        });
    }
}
