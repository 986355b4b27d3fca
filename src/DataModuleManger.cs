using System;
using System.Collections.Generic;
using DataModule;
using UnityEngine;

/// <summary>
/// Builds and holds every data module, and saves the mine and mainland state.
/// </summary>
public class DataModuleManger
{
    private const string MineSaveKey = "MineDataModule_SaveStr";
    private const string MainlandSaveKey = "MainlandDataModule_SaveStr";

    public LocalModels.LocalModelManager localModelManager = new LocalModels.LocalModelManager();

    private readonly Dictionary<Type, DataModuleBase> dicDataModule = new Dictionary<Type, DataModuleBase>();

    /// <summary>
    /// Static tables first, then the saved mines (their actors read the worker tables), then the
    /// mainlands (they look up the mines).
    /// </summary>
    public void RegisterDataModule()
    {
        Register(new MineWorkerDataModule());
        Register(new ElevatorWorkerDataModule());
        Register(new WarehouseWorkerDataModule());
        Register(new MineLayerInfoDataModule());
        Register(new AdministratorsDataModule());
        Register(new BoxItemDataModule());
        Register(new BoxItemResultDataModule());
        Register(new DailyRewardDataModule());
        Register(new ExploreDataModule());
        Register(new ItemDataModule());
        Register(new StrengthenItemDataModule());
        Register(new ShopConfigModule());
        Register(new ShopDataModule());
        Register(new RoleCardDataModule());
        Register(new RoleCardLevelDataModule());
        Register(new ScienceCoinDataModule());
        Register(new ResetGameDataModule());
        Register(new MineDataModule(PlayerPrefsTools.GetString(MineSaveKey, string.Empty)));
        Register(new MainlandDataModule(PlayerPrefsTools.GetString(MainlandSaveKey, string.Empty)));
    }

    private void Register(DataModuleBase module)
    {
        dicDataModule[module.GetType()] = module;
    }

    /// <summary>
    /// Null when the module is not registered.
    /// </summary>
    public T GetDataModule<T>() where T : DataModuleBase
    {
        dicDataModule.TryGetValue(typeof(T), out DataModuleBase module);
        return module as T;
    }

    /// <summary>
    /// Saves mines and mainlands. mineID other than -1 saves that mine without its workers
    /// (a reset); -1 saves everything.
    /// </summary>
    public void SaveData(int mineID)
    {
        PlayerPrefsTools.SetData(MineSaveKey, GetDataModule<MineDataModule>().GetSaveStr(mineID));
        PlayerPrefsTools.SetData(MainlandSaveKey, GetDataModule<MainlandDataModule>().GetSaveStr());
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Drops every module; safe to call again.
    /// </summary>
    public void ClearAll()
    {
        dicDataModule.Clear();
    }
}
