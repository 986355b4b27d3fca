/*
 * Card tile shown when cards are opened. Each RefreshItem call flies the tile from a fixed start
 * point into its slot in a three-column grid, then fills in the icon, progress, level, added count
 * and grade backgrounds.
 */
using UnityEngine;
using UnityEngine.UI;

public class GroupOpenCardItem : ItemBase
{
    private Image picIcon;
    private Image picBg;
    private Image picBg1;
    private Slider sldNum;
    private Text lblNum;
    private Text lblLevel;
    private Text lblAddNum;
    private TweenPosition twnPos;

    protected override void InitView()
    {
        picIcon = GameTools.FindComponent<Image>(transform, "picIcon");
        picBg = GameTools.FindComponent<Image>(transform, "picBg");
        picBg1 = GameTools.FindComponent<Image>(transform, "picBg1");
        sldNum = GameTools.FindComponent<Slider>(transform, "sldNum");
        lblNum = GameTools.FindComponent<Text>(transform, "sldNum/lblNum");
        lblLevel = GameTools.FindComponent<Text>(transform, "picLevel/lblLevel");
        lblAddNum = GameTools.FindComponent<Text>(transform, "lblAddNum");
        twnPos = transform.GetComponent<TweenPosition>();
    }

    protected override void RegisterEvent()
    {

    }

    protected override void CancelEvent()
    {

    }

    /// <summary>
    /// Slot x is (index % 3 - 1) * 340 and slot y is 390 - (index / 3) * 365, using integer
    /// division. Index 0 lands at (-340, 390) and index 4 at (0, 25). ResetToBeginning before
    /// PlayForward replays the move from (0, -460) on every refresh.
    /// </summary>
    public void RefreshItem(RoleCard card, int addNum, int index)
    {
        //位移动画
        Vector3 srcPos = new Vector3(0, -460);
        transform.localPosition = srcPos;
        float posX = (index % 3 - 1) * 340;
        float posY = 390 - index / 3 * 365;
        twnPos.from = srcPos;
        twnPos.to = new Vector3(posX, posY);
        twnPos.ResetToBeginning(false);
        twnPos.PlayForward();
        picIcon.sprite = ResourceManager.LoadTexture(card.DataTemp.Data.Icon);
        // The float cast keeps the ratio fractional, so 3 of 10 gives 0.3.
        sldNum.value = (float)card.NowNum / card.MaxNum;
        lblNum.text = card.NowNum + "/" + card.MaxNum;
        lblLevel.text = "Lv." + card.Level;
        lblAddNum.text = addNum.ToString();
        // Both backgrounds come from the grade's base image name, with suffix a or b.
        picBg.sprite = ResourceManager.LoadTexture(GameConfigs.DicBgImageName[card.DataTemp.GradeType] + "a");
        picBg1.sprite = ResourceManager.LoadTexture(GameConfigs.DicBgImageName[card.DataTemp.GradeType] + "b");
    }
}
