/*
 * Fills two pools of row widgets, "GroupCard/Card<i>" and "GroupBox/Box<i>", which are found and
 * wired the first time an index is needed and then reused by index. OnOpen stores the ActorType
 * and calls RefreshCard and RefreshBox. These rebuild listShowCard and listShowBox, and a row's
 * button reads those lists at its own index, so they must stay in step with the rows. Opening a
 * box spends it through Playerinfo, draws and saves the cards, shows them as pooled tiles in the
 * GroupOpenCard panel, then redraws both lists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Role cards of one worker kind (opened from LevelUpView with its ActorType): each card's level,
/// copies and bonus with a select button; the owned boxes with an Open button. Opening a box draws
/// cards by its odds and shows them with GroupOpenCardItem tiles.
/// </summary>
public class RoleCardView : ViewBase
{
    private Button btnClose;
    private Text lblTitle;
    private Transform groupCard;
    private Transform groupBox;
    private GameObject groupOpenCard;
    private Transform openCardContent;
    private Button btnOpenCardClose;

    /// <summary>
    /// Set on each opening from value[0]; RefreshCard and OnBtnSelectClick both read it.
    /// </summary>
    private ActorType actorType;

    /// <summary>
    /// Card rows, "GroupCard/Card0" and on, and the card each row shows.
    /// </summary>
    private List<CardInfo> listCardInfo = new List<CardInfo>();
    /// <summary>
    /// Rebuilt by every RefreshCard; entry i is the card drawn in row Card&lt;i&gt;, which
    /// OnBtnSelectClick relies on.
    /// </summary>
    private List<RoleCard> listShowCard = new List<RoleCard>();
    /// <summary>
    /// Box rows, "GroupBox/Box0" and on, and the box ID each row shows.
    /// </summary>
    private List<BoxInfo> listBoxInfo = new List<BoxInfo>();
    /// <summary>
    /// Box IDs in DicBoxItem enumeration order with zero counts skipped; entry i is the box drawn
    /// in row Box&lt;i&gt;.
    /// </summary>
    private List<int> listShowBox = new List<int>();
    /// <summary>
    /// Pooled tiles of the last box opening.
    /// </summary>
    private List<GroupOpenCardItem> listOpenCardItem = new List<GroupOpenCardItem>();

    protected override void InitView()
    {
        btnClose = GameTools.FindComponent<Button>(transform, "GroupTop/btnClose");
        lblTitle = GameTools.FindComponent<Text>(transform, "GroupTop/lblTitle");
        groupCard = transform.Find("GroupCard");
        groupBox = transform.Find("GroupBox");
        groupOpenCard = transform.Find("GroupOpenCard").gameObject;
        openCardContent = transform.Find("GroupOpenCard/Content");
        btnOpenCardClose = GameTools.FindComponent<Button>(transform, "GroupOpenCard/btnClose");
    }

    protected override void RegisterEvent()
    {
        btnClose.onClick.AddListener(OnBtnCloseClick);
        btnOpenCardClose.onClick.AddListener(OnBtnOpenCardCloseClick);
    }

    protected override void CancelEvent()
    {
        // Row buttons got their listeners in GetCardInfo and GetBoxInfo, not in RegisterEvent, so
        // they are cleared here along with the two fixed buttons.
        btnClose.onClick.RemoveAllListeners();
        btnOpenCardClose.onClick.RemoveAllListeners();
        for (int i = 0; i < listCardInfo.Count; i++)
        {
            listCardInfo[i].btnSelect.onClick.RemoveAllListeners();
        }
        for (int i = 0; i < listBoxInfo.Count; i++)
        {
            listBoxInfo[i].btnOpen.onClick.RemoveAllListeners();
        }
    }

    /// <summary>
    /// value[0] is the ActorType whose cards are shown.
    /// </summary>
    public override void OnOpen(params object[] value)
    {
        base.OnOpen(value);
        // An empty value array throws here, and a value that is not a boxed ActorType fails the
        // cast.
        actorType = (ActorType)value[0];
        lblTitle.text = GameConfigs.DicActorName[actorType];
        // The result panel may still be visible from the previous opening, so it is hidden before
        // the lists are drawn.
        groupOpenCard.SetActive(false);
        RefreshCard();
        RefreshBox();
        // Guide 11 points at the card button that opens this view; reaching it completes the guide.
        GuideManager.instance.CloseGuide(11, true);
    }

    private void RefreshCard()
    {
        Playerinfo player = Singletons<Playerinfo>.Instance;
        listShowCard.Clear();
        if (player.DicRoleCard.ContainsKey(actorType))
        {
            // Grades are sorted by their enum value, so rows run grade by grade; within a grade,
            // the cards keep their order in Playerinfo's list.
            List<GradeType> grades = new List<GradeType>(player.DicRoleCard[actorType].Keys);
            grades.Sort();
            for (int i = 0; i < grades.Count; i++)
            {
                listShowCard.AddRange(player.DicRoleCard[actorType][grades[i]]);
            }
        }

        // Rows are reused by index. GetCardInfo is called with i counting up from 0, so any new
        // row's index equals the pool size.
        for (int i = 0; i < listShowCard.Count; i++)
        {
            RoleCard card = listShowCard[i];
            CardInfo info = GetCardInfo(i);
            // A card is owned once its first copy raised it to level 1.
            bool isOwned = card.Level > 0;
            info.obj.SetActive(true);
            info.picBg.sprite = ResourceManager.LoadTexture(GameConfigs.DicBgImageName[card.DataTemp.GradeType] + "a");
            info.picIcon.sprite = ResourceManager.LoadTexture(card.DataTemp.Data.Icon);
            info.picIcon.color = new Color(1f, 1f, 1f, isOwned ? 1f : 0.3f);
            info.lblLevel.text = "Lv." + card.Level;
            // A MaxNum of 0 would divide by zero, so the bar is empty then; NowNum 3 of MaxNum 10
            // gives 0.3.
            info.sldNum.value = card.MaxNum > 0 ? (float)card.NowNum / card.MaxNum : 0f;
            info.lblNum.text = card.NowNum + "/" + card.MaxNum;
            // A card without a level row shows no bonus text.
            info.lblAdd.text = card.LevelDataTemp != null ? "x" + card.LevelDataTemp.Data.AdditionValue : string.Empty;
            info.objUse.SetActive(card.IsUse);
            // The select button appears only for an owned card that is not in use; selecting hides
            // it and shows picUse after the redraw.
            info.btnSelect.gameObject.SetActive(isOwned && !card.IsUse);
        }
        // Rows beyond this kind's card count, left from a kind with more cards, are hidden.
        for (int i = listShowCard.Count; i < listCardInfo.Count; i++)
        {
            listCardInfo[i].obj.SetActive(false);
        }
    }

    private void RefreshBox()
    {
        Playerinfo player = Singletons<Playerinfo>.Instance;
        BoxItemDataModule module = Singletons<DataModuleManger>.Instance.GetDataModule<BoxItemDataModule>();
        listShowBox.Clear();
        // OpenBoxItem leaves used-up boxes in the dictionary with a count of 0.
        foreach (var item in player.DicBoxItem)
        {
            if (item.Value <= 0)
            {
                continue;
            }
            BoxItemDataItem box = module.GetDataByID(item.Key);
            // The row is taken at listShowBox.Count before the ID is added, so row and list index
            // match. With counts {5: 0, 7: 2}, box 7 goes to Box0 and shows "x2".
            BoxInfo info = GetBoxInfo(listShowBox.Count);
            listShowBox.Add(item.Key);
            info.obj.SetActive(true);
            info.picIcon.sprite = ResourceManager.LoadTexture(box.Data.Icon);
            info.lblName.text = box.Data.Name;
            info.lblNum.text = "x" + item.Value;
        }
        for (int i = listShowBox.Count; i < listBoxInfo.Count; i++)
        {
            listBoxInfo[i].obj.SetActive(false);
        }
    }

    private void OnBtnSelectClick(int index)
    {
        PlaySoundManager.PlayButtonSound();
        RoleCard card = listShowCard[index];
        // Playerinfo makes the change; RefreshCard then redraws every row so the previous card
        // loses its in-use mark.
        Singletons<Playerinfo>.Instance.OnSelectRoleCard(actorType, card.DataTemp.GradeType, card.DataTemp.Data.ID);
        RefreshCard();
    }

    /// <summary>
    /// Spends one box and draws its cards: each odds entry "probability,grade,num" hits with its
    /// probability (a fraction) and then gives num results of that grade; a result is a list of
    /// (card ID, copies) pairs.
    /// </summary>
    private void OnBtnOpenClick(int index)
    {
        PlaySoundManager.PlayButtonSound();
        Playerinfo player = Singletons<Playerinfo>.Instance;
        int boxID = listShowBox[index];
        // The row index is bound at creation, so the box count is checked again; a missing or
        // used-up box makes the click do nothing.
        if (!player.DicBoxItem.ContainsKey(boxID) || player.DicBoxItem[boxID] <= 0)
        {
            return;
        }
        // The box is spent before drawing, so a repeated click on the last box stops at the check
        // above.
        player.OpenBoxItem(boxID);

        BoxItemDataItem box = Singletons<DataModuleManger>.Instance.GetDataModule<BoxItemDataModule>().GetDataByID(boxID);
        BoxItemResultDataModule resultModule = Singletons<DataModuleManger>.Instance.GetDataModule<BoxItemResultDataModule>();
        List<RoleCard> listCard = new List<RoleCard>();
        List<int> listAddNum = new List<int>();
        for (int i = 0; i < box.listData.Count; i++)
        {
            BoxItemDataItem.BoxData boxData = box.listData[i];
            // An entry hits when the roll is below probability × 10000; with 0.25 the threshold is
            // 2500. A missed entry gives nothing, so a box can yield no cards.
            if (GameTools.GetRandomForInt(0, 10000) >= boxData.probability * 10000)
            {
                continue;
            }
            for (int n = 0; n < boxData.num; n++)
            {
                // Each of the entry's num draws takes a separate result from the result module for
                // the entry's cardType.
                BoxItemResultDataItem result = resultModule.GetRangeData(boxData.cardType);
                for (int j = 0; j < result.ListResult.Count; j++)
                {
                    int cardID = result.ListResult[j][0];
                    int addNum = result.ListResult[j][1];
                    player.AddRoleCard(cardID, addNum);
                    RoleCard card = player.GetRoleCard(cardID);
                    // Copies of one card are merged into one tile. If card 3 comes twice with 2
                    // and 1 copies, listAddNum holds 3 for it; this depends on GetRoleCard
                    // returning the same object for the same ID.
                    int k = listCard.IndexOf(card);
                    if (k < 0)
                    {
                        listCard.Add(card);
                        listAddNum.Add(addNum);
                    }
                    else
                    {
                        listAddNum[k] += addNum;
                    }
                }
            }
        }
        // OpenBoxItem has saved the box count, so the drawn copies are saved with it.
        player.SaveRoleCard();

        // The tiles show only what this opening added. The rows are then redrawn with the new
        // levels and box counts.
        ShowOpenCard(listCard, listAddNum);
        RefreshCard();
        RefreshBox();
    }

    private void ShowOpenCard(List<RoleCard> listCard, List<int> listAddNum)
    {
        groupOpenCard.SetActive(true);
        for (int i = 0; i < listCard.Count; i++)
        {
            // Tiles are created only when this draw has more cards than the pool holds; unused
            // tiles are hidden below.
            if (i >= listOpenCardItem.Count)
            {
                // The component comes from ResourceManager's cache, and Instantiate clones its
                // whole prefab.
                GroupOpenCardItem item = GameObject.Instantiate(ResourceManager.LoadItem<GroupOpenCardItem>("GroupOpenCardItem"));
                item.transform.SetParent(openCardContent, false);
                listOpenCardItem.Add(item);
            }
            listOpenCardItem[i].gameObject.SetActive(true);
            listOpenCardItem[i].RefreshItem(listCard[i], listAddNum[i], i);
        }
        for (int i = listCard.Count; i < listOpenCardItem.Count; i++)
        {
            listOpenCardItem[i].gameObject.SetActive(false);
        }
    }

    private void OnBtnOpenCardCloseClick()
    {
        PlaySoundManager.PlayButtonSound();
        groupOpenCard.SetActive(false);
    }

    /// <summary>
    /// The pool returns a cached row when it has one. Otherwise it builds the row from child
    /// "Card&lt;index&gt;", wires its button and appends it. Appending is correct only when index
    /// equals the pool size, which the rising loop in RefreshCard ensures.
    /// </summary>
    private CardInfo GetCardInfo(int index)
    {
        if (index < listCardInfo.Count)
        {
            return listCardInfo[index];
        }
        CardInfo info = new CardInfo();
        info.obj = groupCard.Find("Card" + index).gameObject;
        Transform t = info.obj.transform;
        info.picBg = GameTools.FindComponent<Image>(t, "picBg");
        info.picIcon = GameTools.FindComponent<Image>(t, "picIcon");
        info.lblLevel = GameTools.FindComponent<Text>(t, "picLevel/lblLevel");
        info.sldNum = GameTools.FindComponent<Slider>(t, "sldNum");
        info.lblNum = GameTools.FindComponent<Text>(t, "sldNum/lblNum");
        info.lblAdd = GameTools.FindComponent<Text>(t, "lblAdd");
        info.objUse = t.Find("picUse").gameObject;
        info.btnSelect = GameTools.FindComponent<Button>(t, "btnSelect");
        // The lambda captures the parameter index, so each row keeps its own number and passes it
        // to OnBtnSelectClick.
        info.btnSelect.onClick.AddListener(() => OnBtnSelectClick(index));
        listCardInfo.Add(info);
        return info;
    }

    /// <summary>
    /// This works like GetCardInfo for box rows. RefreshBox asks for listShowBox.Count, which grows
    /// one at a time, so new indexes arrive in order.
    /// </summary>
    private BoxInfo GetBoxInfo(int index)
    {
        if (index < listBoxInfo.Count)
        {
            return listBoxInfo[index];
        }
        BoxInfo info = new BoxInfo();
        info.obj = groupBox.Find("Box" + index).gameObject;
        Transform t = info.obj.transform;
        info.picIcon = GameTools.FindComponent<Image>(t, "picIcon");
        info.lblName = GameTools.FindComponent<Text>(t, "lblName");
        info.lblNum = GameTools.FindComponent<Text>(t, "lblNum");
        info.btnOpen = GameTools.FindComponent<Button>(t, "btnOpen");
        // The captured index is looked up in listShowBox at click time, so the click opens
        // whatever box the row shows after the last refresh.
        info.btnOpen.onClick.AddListener(() => OnBtnOpenClick(index));
        listBoxInfo.Add(info);
        return info;
    }

    /// <summary>
    /// Widgets of one card row.
    /// </summary>
    private class CardInfo
    {
        public GameObject obj;
        public Image picBg;
        public Image picIcon;
        public Text lblLevel;
        public Slider sldNum;
        public Text lblNum;
        public Text lblAdd;
        public GameObject objUse;
        public Button btnSelect;
    }

    /// <summary>
    /// Widgets of one owned box row.
    /// </summary>
    private class BoxInfo
    {
        public GameObject obj;
        public Image picIcon;
        public Text lblName;
        public Text lblNum;
        public Button btnOpen;
    }
}
