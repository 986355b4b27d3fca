/*
 * Shows a no-gold tip when a non-interactable button is pressed, unless the sibling label
 * LevelGold/lblGoldValue reads "0". If that label is missing, the tip is still shown.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

//用于金币引导
public class GoldPrompt : MonoBehaviour,IPointerDownHandler,IPointerUpHandler {

    private Button btn;
	// Use this for initialization
	void Start () {

        btn = transform.GetComponent<Button>();
	}
	
	public void OnPointerDown (PointerEventData eventData) {

        if(!btn.interactable)
        {
            Transform trans = btn.transform.parent.Find("LevelGold/lblGoldValue");

            if(trans == null || (trans != null && trans.GetComponent<Text>().text != "0"))
            {
                TipsView.ShowTips(GameConfigs.Tip_NoGold);
            } 
        }
	}

    public void OnPointerUp(PointerEventData eventData)
    {

    }
}
