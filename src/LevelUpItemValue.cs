/*
 * Shows one stat row of the level-up view: an icon, a name, the current value, an optional gold
 * icon and the added value. All of these come as preformatted strings from a LevelUpItemValueData.
 * RefreshItem fills the row, and OnGameTimer recolors the value on each call. The value turns
 * yellow while the relevant admin's skill is running and the skill matches the row's skill type.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelUpItemValue : ItemBase
{
    private Image picIcon;
    private Text lblName;
    private Text lblValue;
    private Image picGoldIcon;
    private Text lblAddValue;

    /// <summary>
    /// Kept so OnGameTimer can compare the row's skillType with the admin's.
    /// </summary>
    private LevelUpItemValueData data;
    private int layer;



    protected override void InitView()
    {
        picIcon = GameTools.FindComponent<Image>(transform, "picIconBg/picIcon");
        lblName = GameTools.FindComponent<Text>(transform, "lblName");
        lblValue = GameTools.FindComponent<Text>(transform, "GroupValue/lblValue");
        picGoldIcon = GameTools.FindComponent<Image>(transform, "GroupValue/lblValue/picGoldIcon");
        lblAddValue = GameTools.FindComponent<Text>(transform, "GroupValue/lblAddValue");

    }

   
    protected override void RegisterEvent()
    {

    }

    protected override void CancelEvent()
    {

    }

    public void RefreshItem(LevelUpItemValueData data,int layer)
    {
        this.data = data;
        this.layer = layer;
        picIcon.sprite = ResourceManager.LoadTexture(data.iconName);
        lblName.text = data.name;
        lblValue.text = data.value;
        // The gold icon shows only when goldIconName is exactly "1".
        picGoldIcon.gameObject.SetActive(data.goldIconName=="1");
        lblAddValue.text = data.addValue;
    }


    public void OnGameTimer(ActorType actorType,int layer)
    {
        Administrators administrator = null;
        // The color is reset to white first, so it falls back as soon as the skill ends. Actor
        // types without a case stay white.
        lblValue.color = Color.white;
        switch (actorType)
        {
            case ActorType.WarehouseWorker:
                // For the warehouse and the elevator the admin comes from the single actor. For
                // the mining area it comes from the miner at the given layer.
                administrator = GameTools.GetNowActor<WarehouseWorker>(actorType).NowWorkAdmin;
                if (administrator != null && administrator.IsUseSkill && data.skillType == administrator.AdministratorsTemp.SkillType)
                {
                    switch (administrator.AdministratorsTemp.SkillType)
                    {
                        // A running LevelUpCost skill leaves the value white; the other three
                        // listed skill types turn it yellow when they match the row.
                        case SkillType.LevelUpCost:
                            break;
                        case SkillType.MoveSpeed:
                            lblValue.color = Color.yellow;
                            break;
                        case SkillType.WorkerAbility:
                            lblValue.color = Color.yellow;
                            break;
                        case SkillType.WorkSpeed:
                            lblValue.color = Color.yellow;
                            break;
                    }
                }
                break;
            case ActorType.ElevatorWorker:
                administrator = GameTools.GetNowActor<ElevatorWorker>(actorType).NowWorkAdmin;
                if (administrator != null && administrator.IsUseSkill && data.skillType == administrator.AdministratorsTemp.SkillType)
                {
                    switch (administrator.AdministratorsTemp.SkillType)
                    {
                        case SkillType.LevelUpCost:
                            break;
                        case SkillType.MoveSpeed:
                            lblValue.color = Color.yellow;
                            break;
                        case SkillType.WorkerAbility:
                            lblValue.color = Color.yellow;
                            break;
                        case SkillType.WorkSpeed:
                            lblValue.color = Color.yellow;
                            break;
                    }
                }
                break;
            case ActorType.MiningArea:
                // The layer argument picks which miner's admin is checked, so a wrong layer reads
                // another miner's skill state.
                administrator = GameTools.GetNowActor<MiningArea>(actorType).GetMinerByLayer(layer).NowWorkAdmin;
                if (administrator != null && administrator.IsUseSkill && data.skillType == administrator.AdministratorsTemp.SkillType)
                {
                    switch (administrator.AdministratorsTemp.SkillType)
                    {
                        case SkillType.LevelUpCost:
                            break;
                        case SkillType.MoveSpeed:
                            lblValue.color = Color.yellow;
                            break;
                        case SkillType.WorkerAbility:
                            lblValue.color = Color.yellow;
                            break;
                        case SkillType.WorkSpeed:
                            lblValue.color = Color.yellow;
                            break;
                    }
                }
                break;
        }
    }
    /// <summary>
    /// Plain holder of display strings and the skill type a row is tied to; RefreshItem copies the
    /// strings straight into the labels.
    /// </summary>
    public class LevelUpItemValueData
    {
        public string iconName;
        public string name;
        public string value;
        public string goldIconName;
        public string addValue;
        /// <summary>
        /// OnGameTimer compares this with the running admin skill to decide whether the row is
        /// highlighted.
        /// </summary>
        public SkillType skillType;
    }
}
