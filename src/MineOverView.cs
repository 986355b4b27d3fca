/*
 * Shows one row for each worker of the current mine. RefreshItem gathers a MineOverItemData for
 * the warehouse worker, the elevator worker and each miner up to NowLayerCount. It then fills
 * pooled MineOverItem instances under the scroll content, creating items only when the pool is
 * short and hiding extra ones rather than destroying them. Each GameTimer tick goes to the active
 * items until OnClose unsubscribes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Overview of the current mine: one row for the warehouse, the elevator and each unlocked shaft,
/// with its manager, skill timers and output per second. The timers follow GameTimer while open.
/// </summary>
public class MineOverView : ViewBase
{
    private Button btnClose;
    private Button btnMask;
    private Transform content;
    /// <summary>
    /// Pool of row items in display order; it only grows, and rows beyond the current data are
    /// hidden.
    /// </summary>
    private List<MineOverItem> listItem = new List<MineOverItem>();

    protected override void InitView()
    {
        btnMask = GameTools.FindComponent<Button>(transform, "picMask");
        btnClose = GameTools.FindComponent<Button>(transform, "GroupView/btnClose");
        content = transform.Find("GroupView/Scroll View/Viewport/Content");
    }

    protected override void RegisterEvent()
    {
        btnMask.onClick.AddListener(OnBtnCloseClick);
        btnClose.onClick.AddListener(OnBtnCloseClick);
    }

    protected override void CancelEvent()
    {
        btnMask.onClick.RemoveAllListeners();
        btnClose.onClick.RemoveAllListeners();
    }

    public override void OnOpen(params object[] value)
    {
        base.OnOpen(value);
        EventDispatcher.Instance.AddListenerTrigger("GameTimer", OnGameTimer);
        RefreshItem();
    }

    public override void OnClose()
    {
        base.OnClose();
        EventDispatcher.Instance.RemoveListenerTrigger("GameTimer", OnGameTimer);
    }

    /// <summary>
    /// Builds the rows; a shaft's progress is its share of all shafts' output.
    /// </summary>
    private void RefreshItem()
    {
        List<MineOverItemData> listData = new List<MineOverItemData>();
        WarehouseWorker warehouse = GameTools.GetNowActor<WarehouseWorker>(ActorType.WarehouseWorker);
        // The warehouse and elevator rows use layer 1 and come first, so shaft rows start at index
        // 2.
        listData.Add(GetData(ActorType.WarehouseWorker, warehouse.NowWorkAdmin, 1, warehouse.Level));
        ElevatorWorker elevator = GameTools.GetNowActor<ElevatorWorker>(ActorType.ElevatorWorker);
        listData.Add(GetData(ActorType.ElevatorWorker, elevator.NowWorkAdmin, 1, elevator.Level));
        double allMine = 0;
        // Only layers up to the mine's NowLayerCount are listed, in layer order.
        for (int layer = 1; layer <= GameTools.GetNowMine.NowLayerCount; layer++)
        {
            Miner miner = GameTools.GetNowActor<MiningArea>(ActorType.MiningArea).GetMinerByLayer(layer);
            MineOverItemData data = GetData(ActorType.MiningArea, miner.NowWorkAdmin, layer, miner.Level);
            // allMine sums shaft output only, so the warehouse and elevator rows do not dilute the
            // shaft shares.
            allMine += data.allWorkerAbility;
            listData.Add(data);
        }

        for (int i = 0; i < listData.Count; i++)
        {
            if (i >= listItem.Count)
            {
                MineOverItem item = Instantiate(ResourceManager.LoadItem<MineOverItem>("MineOverItem"));
                item.transform.SetParent(content);
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = Vector3.zero;
                listItem.Add(item);
            }
            MineOverItemData data = listData[i];
            // Rows are named by layer for shafts, such as Layer3 for shaft 3, or by the actor type
            // name for the others.
            listItem[i].name = data.actorType == ActorType.MiningArea ? "Layer" + data.layer : data.actorType.ToString();
            listItem[i].gameObject.SetActive(true);
            listItem[i].RefreshItem(data);
            // -1 marks a row with no share: any non-shaft row, and every row when total shaft
            // output is 0, which also avoids dividing by zero. For example, shafts of 30 and 70
            // give 0.3 and 0.7.
            listItem[i].RefreshProgress(data.actorType == ActorType.MiningArea && allMine > 0 ? (float)(data.allWorkerAbility / allMine) : -1);
        }
        for (int i = listData.Count; i < listItem.Count; i++)
        {
            listItem[i].gameObject.SetActive(false);
        }
    }

    private static MineOverItemData GetData(ActorType actorType, Administrators admin, int layer, int level)
    {
        MineOverItemData data = new MineOverItemData();
        data.data = admin;
        data.actorType = actorType;
        data.layer = layer;
        data.level = level;
        // Output per second comes from NumericalFormula for the actor type, layer and level.
        data.allWorkerAbility = NumericalFormula.GetAllWorkerAbility(actorType, layer, level);
        return data;
    }

    private void OnGameTimer(object value)
    {
        for (int i = 0; i < listItem.Count; i++)
        {
            if (listItem[i].gameObject.activeSelf)
            {
                listItem[i].OnGameTime();
            }
        }
    }
}
