/*
 * Shows one mine's row in a collect list: the mine icon, its mainland's gold icon, the gold it
 * earned while offline, and its double-income countdown. RefreshItem stores the mine ID that
 * OnGameTimer reuses on every tick, so RefreshItem has to run first. Each tick redraws the boost
 * label and then the gold value.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectItem : ItemBase
{
    private Image picIcon;   
    private Image picGoldIcon;
    private Text lblGoldValue;
    private Text lblUp;
  


    private int mineID;

    [HideInInspector]
    public double goldValue;

    protected override void InitView()
    {
        picIcon = GameTools.FindComponent<Image>(transform, "picIcon");
        picGoldIcon = GameTools.FindComponent<Image>(transform, "picGoldIcon");
        lblGoldValue = GameTools.FindComponent<Text>(transform, "lblGoldValue");
        lblUp = GameTools.FindComponent<Text>(transform, "lblUp");


    }

    protected override void RegisterEvent()
    {

    }

    protected override void CancelEvent()
    {

    }

    public void RefreshItem(int mineID)
    {
        this.mineID = mineID;
        picIcon.sprite = ResourceManager.LoadTextureByMine("UI_Icon_ZJM04", mineID);
        picGoldIcon.sprite = ResourceManager.LoadTextureByMainland("UI_Icon_Cu02", GameTools.GetMineByID(mineID).MainlandId);
        // The mine the player is in now shows text instead of an amount, and goldValue keeps
        // whatever it held before.
        if (mineID == GameTools.GetNowMine.Data.ID)
        {
            lblGoldValue.text = "Current farmer";

        }
        else
        {
            // The rate from NumericalFormula.GetScendGoldByMine is multiplied by the offline time
            // for this mine and its mainland. For example, a rate of 5 and an offline time of 600
            // give 3000.
            goldValue= NumericalFormula.GetScendGoldByMine(mineID, true) * GameTools.GetOffLineTime(mineID, GameTools.GetMineByID(mineID).MainlandId);
            lblGoldValue.text = GameTools.GoldToString(goldValue);
        }



    }

    public void OnGameTimer()
    {
        RefreshUpState();
        RefreshItem(mineID);
    }

    public void RefreshUpState()
    {
        int time = Singletons<Playerinfo>.Instance.GetDoubleIncomeTime(mineID);
        // A positive time means double income is active, so it is shown as a countdown.
        // TimeToString's three out values are discarded.
        if (time> 0)
        {
            lblUp.text ="Boost："+ GameTools.TimeToString(out _, out _, out _, time);
        }
        else
        {
            lblUp.text = "Not Boosted!";
        }
     

    }



}
