/*
 * Shows a shop gift package. OnOpen takes a shop config ID, loads that config and its payment
 * point from ShopConfigModule, and skins the panel. It then picks one of three gift panels and
 * fills up to seven reward slots from the config's reward list. While open it listens to
 * "GameTimer" to update the limited-time gift's countdown. The buy button hands the config ID to
 * PaymentManager and closes the view from the callback it passes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
/// <summary>
/// 这个界面用来显示礼包的信息
/// </summary>
public class GiftInfoView : ViewBase 
{
	Button btnClose;
	Button btnBuy;
	Text lblPrice;

	GameObject groupLimitedTimeGift;
	GameObject groupDiamondGift;
	GameObject groupStrengthenItemGift;

	Text lblTime;

	Image picBG;
	Image picBG2;
	Image picTop;

	/// <summary>
	/// Seven reward slots, bound to GroupHave1 through GroupHave7 in InitView; GroupHave8 holds the
	/// buy button instead.
	/// </summary>
	HaveInfo[] haveInfoArray = new HaveInfo[7];

	protected override void InitView()
	{
		btnClose = GameTools.FindComponent<Button>(transform, "GameObject/btnClose");

		btnBuy = GameTools.FindComponent<Button>(transform, "GameObject/GroupInfo/GroupHave8/btnBuy");
		lblPrice = GameTools.FindComponent<Text>(transform, "GameObject/GroupInfo/GroupHave8/btnBuy/lblPrice");

		groupLimitedTimeGift = transform.Find("GameObject/GroupLimitedTimeGift").gameObject;
		groupDiamondGift = transform.Find("GameObject/GroupDiamondGift").gameObject;
		groupStrengthenItemGift = transform.Find("GameObject/GroupStrengthenItemGift").gameObject;

		lblTime = GameTools.FindComponent<Text>(transform, "GameObject/lblTime");

		picBG = GameTools.FindComponent<Image>(transform, "GameObject/GroupLimitedTimeGift/picBG");
		picBG2 = GameTools.FindComponent<Image>(transform, "GameObject/GroupLimitedTimeGift/picBG2");
		picTop = GameTools.FindComponent<Image>(transform, "GameObject/GroupLimitedTimeGift/picTop");

		for(int i = 0; i < haveInfoArray.Length; i ++)
		{
			// Slot i maps to the child "GroupHave" + (i + 1), and each slot caches its background,
			// icon and two labels.
			haveInfoArray[i] = new HaveInfo();
			haveInfoArray[i].obj = transform.Find("GameObject/GroupInfo/GroupHave" + (i + 1)).gameObject;

			haveInfoArray[i].picBg = GameTools.FindComponent<Image>(haveInfoArray[i].obj.transform, "picBg");
			haveInfoArray[i].picIcon = GameTools.FindComponent<Image>(haveInfoArray[i].obj.transform, "picIcon");
			haveInfoArray[i].lblInfo = GameTools.FindComponent<Text>(haveInfoArray[i].obj.transform, "lblHave");
			haveInfoArray[i].lblNum = GameTools.FindComponent<Text>(haveInfoArray[i].obj.transform, "lblNum");
		}
	}
	protected override void RegisterEvent()
	{
		btnClose.onClick.AddListener(OnBtnCloseClick);
		btnBuy.onClick.AddListener(OnBtnBuyClick);
	}
	protected override void CancelEvent()
	{
		btnClose.onClick.RemoveAllListeners();
		btnBuy.onClick.RemoveAllListeners();
	}

	ShopConfigDataItem data;
	int configID;
	/// <summary>
	/// Exposes the config loaded by the latest OnOpen.
	/// </summary>
	public ShopConfigDataItem Data{ get { return data; } }
	public override void OnOpen(params object[] value)
	{
		base.OnOpen(value);
		EventDispatcher.Instance.AddListenerTrigger("GameTimer", OnGameTimer);
		// value[0] must be a boxed int config ID; a missing or differently typed argument throws
		// here.
		configID = (int)value[0];
		data = Singletons<DataModuleManger>.Instance.GetDataModule<ShopConfigModule>().GetConfigDataByID(configID);

		picBG.sprite = ResourceManager.LoadTexture("Shop/" + data.Data.PicBg);
		picBG2.sprite = ResourceManager.LoadTexture("Shop/" + data.Data.PicBg2);
		picTop.sprite = ResourceManager.LoadTexture("Shop/" + data.Data.PicTop);

		// Every slot starts hidden with the config's slot background, so slots left over from an
		// earlier opening do not stay visible.
		for(int i = 0; i < haveInfoArray.Length; i ++)
		{
			haveInfoArray[i].obj.SetActive(false);
			haveInfoArray[i].picBg.sprite = ResourceManager.LoadTexture("Shop/" + data.Data.PicHaveBg);
		}

		// The countdown label appears only for config 7.
		lblTime.gameObject.SetActive(configID == 7);
		ShopPointDataItem pointDataItem = Singletons<DataModuleManger>.Instance.GetDataModule<ShopConfigModule>().GetPointDataByID(data.Data.pointID);
		lblPrice.text = pointDataItem.Data.PriceName;
		groupLimitedTimeGift.SetActive(false);
		groupStrengthenItemGift.SetActive(false);
		groupDiamondGift.SetActive(false);
		// The payment point's ID selects the panel: 7 is limited-time, 8 is diamond and 9 is
		// strengthen item; any other ID leaves all three hidden. For 7, the timer text is filled
		// at once instead of waiting for a tick.
		switch(pointDataItem.Data.ID)
		{
		case 7:
			OnGameTimer(null);
			groupLimitedTimeGift.SetActive(true);
			break;
		case 8:
			groupDiamondGift.SetActive(true);
			break;
		case 9:
			groupStrengthenItemGift.SetActive(true);
			break;
		}
		// Config 8 uses one fixed text slot instead of the reward list.
		if(configID == 8)
		{
			haveInfoArray[0].obj.SetActive(true);
			haveInfoArray[0].picIcon.sprite = ResourceManager.LoadTexture("UI_Icon_Cu01");
			haveInfoArray[0].lblNum.text = string.Empty;
			haveInfoArray[0].lblInfo.text = "100 Super Cash every day for 30days  and 300 Super Cash now!";
		}
		else
		{
			// Reward i fills slot i, so a list of three rewards shows slots 0 to 2. Admin, Box and
			// ScienceCoin rewards show their slot without changing its icon or text.
			for(int i = 0; i < data.listReward.Count; i ++)
			{
				haveInfoArray[i].obj.SetActive(true);
				switch(data.listReward[i].rewardType)
				{
				case RewardType.Admin:
				{
					
				}
					break;
				case RewardType.Box:
				{
					
				}
					break;
				case RewardType.Diamond:
				{
					haveInfoArray[i].picIcon.sprite = ResourceManager.LoadTexture("UI_Icon_Cu01");
					haveInfoArray[i].lblNum.text = "X 1";
					haveInfoArray[i].lblInfo.text = data.listReward[i].num + " Super Cash";
				}
					break;
				case RewardType.Gold:
				{
					haveInfoArray[i].picIcon.sprite = ResourceManager.LoadTextureByMainland("UI_Icon_Cu02");
					// Gold is the reward amount times GetScendGoldByMine for the current mine; for
					// example, 60 × 25 = 1500, formatted by GoldToString.
					double gold = data.listReward[i].num * NumericalFormula.GetScendGoldByMine(GameTools.GetNowMine.Data.ID, true);
					haveInfoArray[i].lblNum.text = "X 1";
					haveInfoArray[i].lblInfo.text = GameTools.GoldToString(gold) + " Cash";
				}
					break;
				case RewardType.ScienceCoin:
				{
					
				}
					break;
				case RewardType.StrengthenItem:
				{
					StrengthenItemDataItem itemData = Singletons<DataModuleManger>.Instance.GetDataModule<StrengthenItemDataModule>().GetDataByID(data.listReward[i].itemId);
					haveInfoArray[i].picIcon.sprite = ResourceManager.LoadTexture(itemData.Data.Icon);
					string h, m, s;
					// Strengthen items state their multiplier and duration from the item data, and
					// the reward count goes into the number label.
					haveInfoArray[i].lblInfo.text = "" + itemData.Data.Multiple + "x income for " +  GameTools.TimeToString(out h, out m, out s ,itemData.Data.Time) + " in all farm";
					haveInfoArray[i].lblNum.text = "" + data.listReward[i].num;
				}
					break;
				}
				// Each slot keeps its width and takes its height from the reward's height value.
				Vector2 size = haveInfoArray[i].obj.GetComponent<RectTransform>().sizeDelta;
				haveInfoArray[i].obj.GetComponent<RectTransform>().sizeDelta = new Vector2(size.x, data.listReward[i].height);
			}
		}
	}
	void OnBtnBuyClick()
	{
		// Closing is left to the callback given to BuyShopItem.
		PaymentManager.Instance.BuyShopItem(data.Data.ID, () => {
			OnClose();
		});
	}
	public override void OnClose()
	{
		base.OnClose();
		EventDispatcher.Instance.RemoveListenerTrigger("GameTimer", OnGameTimer);
	}
	void OnGameTimer(object value)
	{
		// Only config 7 has a countdown; for other configs a tick changes nothing.
		if(configID == 7)
		{
			string h, m, s;
			lblTime.text = GameTools.TimeToString(out h, out m, out s ,Singletons<Playerinfo>.Instance.LimitedTimeGiftTime);
		}
	}
}
/// <summary>
/// Holds the cached references for one reward slot, filled in GiftInfoView.InitView.
/// </summary>
public class HaveInfo
{
	public GameObject obj;
	public Image picBg;
	public Image picIcon;
	public Text lblInfo;
	public Text lblNum;
}
