/*
 * Holds one LocalModel per config bean, all built together with the manager. Each getter returns
 * that same instance, so a table's JSON is parsed at most once per manager, on the first
 * GetAllElements call. The static constructor runs before the first manager exists, so its LitJson
 * importers are in place before any of these models can parse.
 */
using LitJson;
using LocalModels.Bean;

namespace LocalModels
{
    /// <summary>
    /// The config tables, one model per bean, each loaded once.
    /// </summary>
    public class LocalModelManager
    {
        /// <summary>
        /// LitJson reads numbers as int or double; float fields need these.
        /// </summary>
        static LocalModelManager()
        {
            // These importers are registered on JsonMapper as a whole, so they also apply to
            // LocalModel parses outside this manager. For example, 0.25 in a file is read as a
            // double and cast to 0.25f.
            JsonMapper.RegisterImporter<double, float>(value => (float)value);
            // A whole number such as 3 written for a float field is read as an int and widened to
            // 3f.
            JsonMapper.RegisterImporter<int, float>(value => value);
        }

        /// <summary>
        /// Each model caches its own rows, so the cache belongs to this manager instance. A second
        /// LocalModelManager would read and parse the files again.
        /// </summary>
        private readonly LocalModel<Mine_Item> mine = new LocalModel<Mine_Item>();
        private readonly LocalModel<MineWorker_Item> mineWorker = new LocalModel<MineWorker_Item>();
        private readonly LocalModel<ElevatorWorker_Item> elevatorWorker = new LocalModel<ElevatorWorker_Item>();
        private readonly LocalModel<WarehouseWorker_Item> warehouseWorker = new LocalModel<WarehouseWorker_Item>();
        private readonly LocalModel<MineLayerInfo_Item> mineLayerInfo = new LocalModel<MineLayerInfo_Item>();
        private readonly LocalModel<Mainland_Item> mainland = new LocalModel<Mainland_Item>();
        private readonly LocalModel<Administrators_Item> administrators = new LocalModel<Administrators_Item>();
        private readonly LocalModel<BoxItem_Item> boxItem = new LocalModel<BoxItem_Item>();
        private readonly LocalModel<BoxItemResult_Item> boxItemResult = new LocalModel<BoxItemResult_Item>();
        private readonly LocalModel<DailyReward_Item> dailyReward = new LocalModel<DailyReward_Item>();
        private readonly LocalModel<Explore_Item> explore = new LocalModel<Explore_Item>();
        /// <summary>
        /// LocalModel builds the path from the bean's type name, so this model reads
        /// Config/Item_Item. Renaming a bean class changes the file it loads.
        /// </summary>
        private readonly LocalModel<Item_Item> item = new LocalModel<Item_Item>();
        private readonly LocalModel<StrengthenItem_Item> strengthenItem = new LocalModel<StrengthenItem_Item>();
        private readonly LocalModel<Shop_Item> shop = new LocalModel<Shop_Item>();
        private readonly LocalModel<ShopConfig_Item> shopConfig = new LocalModel<ShopConfig_Item>();
        private readonly LocalModel<ShopPoint_Item> shopPoint = new LocalModel<ShopPoint_Item>();
        private readonly LocalModel<RoleCard_Item> roleCard = new LocalModel<RoleCard_Item>();
        private readonly LocalModel<RoleCardLevel_Item> roleCardLevel = new LocalModel<RoleCardLevel_Item>();
        private readonly LocalModel<ScienceCoin_Item> scienceCoin = new LocalModel<ScienceCoin_Item>();
        private readonly LocalModel<ResetGame_Item> resetGame = new LocalModel<ResetGame_Item>();

        /// <summary>
        /// Returns the shared model without loading anything; the file is read on the first
        /// GetAllElements call.
        /// </summary>
        public LocalModel<Mine_Item> GetMine_ItemModelInstance()
        {
            return mine;
        }

        public LocalModel<MineWorker_Item> GetMineWorker_ItemModelInstance()
        {
            return mineWorker;
        }

        public LocalModel<ElevatorWorker_Item> GetElevatorWorker_ItemModelInstance()
        {
            return elevatorWorker;
        }

        public LocalModel<WarehouseWorker_Item> GetWarehouseWorker_ItemModelInstance()
        {
            return warehouseWorker;
        }

        public LocalModel<MineLayerInfo_Item> GetMineLayerInfo_ItemModelInstance()
        {
            return mineLayerInfo;
        }

        public LocalModel<Mainland_Item> GetMainland_ItemModelInstance()
        {
            return mainland;
        }

        public LocalModel<Administrators_Item> GetAdministrators_ItemModelInstance()
        {
            return administrators;
        }

        public LocalModel<BoxItem_Item> GetBoxItem_ItemModelInstance()
        {
            return boxItem;
        }

        public LocalModel<BoxItemResult_Item> GetBoxItemResult_ItemModelInstance()
        {
            return boxItemResult;
        }

        public LocalModel<DailyReward_Item> GetDailyReward_ItemModelInstance()
        {
            return dailyReward;
        }

        public LocalModel<Explore_Item> GetExplore_ItemModelInstance()
        {
            return explore;
        }

        public LocalModel<Item_Item> GetItem_ItemModelInstance()
        {
            return item;
        }

        public LocalModel<StrengthenItem_Item> GetStrengthenItem_ItemModelInstance()
        {
            return strengthenItem;
        }

        public LocalModel<Shop_Item> GetShop_ItemModelInstance()
        {
            return shop;
        }

        public LocalModel<ShopConfig_Item> GetShopConfig_ItemModelInstance()
        {
            return shopConfig;
        }

        public LocalModel<ShopPoint_Item> GetShopPoint_ItemModelInstance()
        {
            return shopPoint;
        }

        public LocalModel<RoleCard_Item> GetRoleCard_ItemModelInstance()
        {
            return roleCard;
        }

        public LocalModel<RoleCardLevel_Item> GetRoleCardLevel_ItemModelInstance()
        {
            return roleCardLevel;
        }

        public LocalModel<ScienceCoin_Item> GetScienceCoin_ItemModelInstance()
        {
            return scienceCoin;
        }

        /// <summary>
        /// Same pattern as the other getters: every caller gets one instance and therefore one
        /// parsed copy of the ResetGame_Item rows.
        /// </summary>
        public LocalModel<ResetGame_Item> GetResetGame_ItemModelInstance()
        {
            return resetGame;
        }
    }
}
