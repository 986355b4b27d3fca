/*
 * Shows the icon and the formatted gold amount of one mainland, chosen by its ID. Awake finds the
 * child Image and Text by path before RefreshItem fills them, and OnOpen and OnClose add and
 * remove the same "OnGoldChange" listener, so they should be called in pairs.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapGroupGold : MonoBehaviour {

    private Image picIcon;
    private Text lblGoldValue;

    void Awake() {
        InitView();
    }
    //初始化窗体
    private void InitView() {
        picIcon = GameTools.FindComponent<Image>(this.transform, "picIcon");
        lblGoldValue = GameTools.FindComponent<Text>(this.transform, "picBg/lblValue");
    }

    public void RefreshItem(int mainID) {
        picIcon.sprite = ResourceManager.LoadTextureByMainland("UI_Icon_Cu02", mainID);
        lblGoldValue.text = GameTools.GoldToString(Singletons<Playerinfo>.Instance.GetGoldByMainID(mainID));
    }

    #region 成员方法

    /// <summary>
    /// 界面显示
    /// </summary>
    public void OnOpen() {
        EventDispatcher.Instance.AddListenerTrigger("OnGoldChange", OnGoldChange);
    }

    /// <summary>
    /// 界面隐藏
    /// </summary>
    public void OnClose() {
        EventDispatcher.Instance.RemoveListenerTrigger("OnGoldChange", OnGoldChange);
    }

    private void OnGoldChange(object value) {
    }
    #endregion
}
