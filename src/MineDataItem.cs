/*
 * Holds one mine's table row with its numeric text parsed, plus the mine's live state: warehouse
 * worker, elevator worker, mining area, current layer count, and unlock and current flags. That
 * state round-trips through a '&'-separated six-field save string (warehouse, elevator, area,
 * unlock, layer, now), written by GetSaveStr and read by SetData, which the constructor calls.
 * Setting NowLayerCount also reports the mine ID and layer to SDKManager as an event and a quest
 * start.
 */
using LocalModels.Bean;

public class MineDataItem : DataItemBase
{
    private Mine_Item data;

    private double unlockValue;
    private CurrencyType unlockCurrency;
    private CurrencyType useCurrency;

    private double normalMineLevelUpSpend;
    private double normalWarehouseWorkerLevelUpSpend;
    private double normalElevatorWorkerUpSpend;

    private bool isUnlock;
    private bool isNow;

    /// <summary>
    /// Assigned by MainlandDataItem after construction, so it is still 0 when the constructor's
    /// SetData builds the workers and area.
    /// </summary>
    private int mainlandId;

    private int nowLayerCount;

    public WarehouseWorker warehouseWorker;
    public ElevatorWorker elevatorWorker;
    public MiningArea miningArea;

    public MineDataItem(Mine_Item data,string saveStr)
    {
        Data = data;
        unlockValue = double.Parse(data.UnlockValue);
        unlockCurrency =(CurrencyType) data.UnlockCurrency;
        useCurrency =(CurrencyType) data.UseCurrency;

        normalElevatorWorkerUpSpend = double.Parse(data.NormalElevatorWorkerUpSpend);
        normalMineLevelUpSpend = double.Parse(data.NormalMineLevelUpSpend);
        normalWarehouseWorkerLevelUpSpend = double.Parse(data.NormalWarehouseWorkerLevelUpSpend);


        // Runs before the ID check below, so mine 1 ends up unlocked even when its save says
        // locked.
        SetData(saveStr);


        if (data.ID == 1)
        {
            if (!IsUnlock)
            {
                IsUnlock = true;
            }
        }

        isInit = false;
    }

    public Mine_Item Data
    {
        get { return data; }
        set { data = value; }
    }

    public double UnlockValue
    {
        get { return unlockValue;}
    }

    public CurrencyType UnlockCurrency
    {
        get { return unlockCurrency; }
    
    }

    public CurrencyType UseCurrency
    {
        get { return useCurrency; }
    }

    public double NormalMineLevelUpSpend
    {
        get { return normalMineLevelUpSpend; }
    }

    public double NormalWarehouseWorkerLevelUpSpend
    {
        get { return normalWarehouseWorkerLevelUpSpend; }
    }

    public double NormalElevatorWorkerUpSpend
    {
        get { return normalElevatorWorkerUpSpend; }
    }

    public bool IsUnlock
    {
        get { return isUnlock; }
        set { isUnlock = value; }
    }

    public bool IsNow
    {
        get { return isNow; }
        set { isNow =value; }
    }

    public int MainlandId
    {
        get { return mainlandId; }
        set { mainlandId = value; }
    }

    public int NowLayerCount
    {
        get { return nowLayerCount; }
        set
        {
            nowLayerCount = value;

            // Every assignment logs, including the one SetData makes while loading a saved layer
            // count.
            SDKManager.LogEvent("farmshaft",Data.ID+"_"+NowLayerCount);
            SDKManager.LogQuest(NowLayerCount,QuestStatus.START,QuestType.MAIN, "farmshaft", Data.ID.ToString());

        }
    }

    public string GetSaveStr(int mineID=-1)
    {
        string warSaveStr = string.Empty;
        string eleSaveStr = string.Empty;
        string ariSaveStr = string.Empty;

        string unlockStr = IsUnlock ? "1&" : "0&";

        string layerStr = string.Empty;

        string nowStr = IsNow ? "1" : "0";

        // Any ID other than -1 blanks the worker, area and layer fields but keeps unlock and now.
        // An unlocked current mine saves as "&&&1&&1", so the next load rebuilds those parts fresh
        // from the table.
        if (mineID != -1)
        {
            warSaveStr = "&";
            eleSaveStr = "&";
            ariSaveStr = "&";
            layerStr = "&";
        }
        else
        {
            // Each object writes its own save string, for example "W&E&A&1&5&0" overall. These
            // strings must not contain '&', because SetData splits on it.
            warSaveStr = warehouseWorker.GetSaveStr() + "&";
            eleSaveStr = elevatorWorker.GetSaveStr() + "&";
            ariSaveStr = miningArea.GetSaveStr() + "&";
            layerStr = nowLayerCount + "&";
        }

        return warSaveStr + eleSaveStr + ariSaveStr + unlockStr + layerStr + nowStr;
    }
    public void SetData(string saveStr)
    {
        string[] temp = saveStr.Split('&');
        string warSaveStr = string.Empty;
        string eleSaveStr = string.Empty;
        string ariSaveStr = string.Empty;
        string unlockStr = string.Empty;
        string nowStr = string.Empty;
        string layerStr = string.Empty;
        // A string with five or more parts must have six, since the sixth part is read. Four or
        // fewer parts, including an empty string, leave every field empty.
        if (temp.Length > 4)
        {
            warSaveStr = temp[0];
            eleSaveStr = temp[1];
            ariSaveStr = temp[2];
            unlockStr = temp[3];
            layerStr = temp[4];
            nowStr = temp[5];
        }
        // An empty field creates a fresh object from the mainland and mine IDs. A fresh mining
        // area also gets the table's MineLayer.
        if (string.IsNullOrEmpty(warSaveStr))
        {
            warehouseWorker =new WarehouseWorker(MainlandId,data.ID);
        }
        else
        {
            warehouseWorker = new WarehouseWorker(MainlandId, data.ID,warSaveStr);
        }

        if (string.IsNullOrEmpty(eleSaveStr))
        {
            elevatorWorker = new ElevatorWorker(MainlandId, data.ID);
        }
        else
        {
            elevatorWorker = new ElevatorWorker(MainlandId, data.ID, eleSaveStr);
        }

        if (string.IsNullOrEmpty(ariSaveStr))
        {
            miningArea =new MiningArea(MainlandId,data.ID,data.MineLayer);
        }
        else
        {
            miningArea = new MiningArea(MainlandId, data.ID, ariSaveStr);
        }

        // An empty layer field leaves NowLayerCount at its current value and skips the SDK
        // logging.
        if (!string.IsNullOrEmpty(layerStr))
        {
            NowLayerCount = int.Parse(layerStr);
        }

        // Anything other than "1" clears the flag, so a fresh mine starts locked and not current.
        IsUnlock = unlockStr == "1";
        IsNow = nowStr == "1";   
    }

}
