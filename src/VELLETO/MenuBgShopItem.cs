/*
 * One shop cell for a background. Init stores the config and fills the icon and texts, then
 * Refresh redraws the ownership and selection state from the unlock store. Refresh depends on Init
 * having set the config first.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VELLETO
{
	public class MenuBgShopItem : MonoBehaviour {

		public Image icon;
		public GameObject noItem;
		public GameObject SelectItem;
		public GameObject priceObj;
		public GameObject lvObj;
		public Text priceText;
		public Text lvText;
		public Button itemButton;

		CarCfg bgCfg;

		public void Init(CarCfg abgCfg)
		{
			bgCfg = abgCfg;
			if(bgCfg.icon != null)
				icon.sprite = bgCfg.icon;
			if(priceText!=null)
				priceText.text = bgCfg.price.ToString();
			if(lvText!=null)
				lvText.text = bgCfg.price.ToString();
			Refresh();
		}

		public void Refresh()
		{
			var bgData = UnlockDataStore.Instance.GetBgData(bgCfg.id);
			// Unowned free or level-priced entries lift the icon 15 units; all other entries sit
			// at zero.
			if((bgCfg.priceType == PriceType.free || bgCfg.priceType == PriceType.level) && !bgData.own)
			{
				icon.rectTransform.anchoredPosition = Vector2.up*15;
			}
			else
			{
				icon.rectTransform.anchoredPosition = Vector2.zero;
			}
			// The price tag shows only for unowned free entries and the level tag only for unowned
			// level entries. Either object may be left unassigned.
			if(priceObj!=null)
				priceObj.SetActive(bgCfg.priceType == PriceType.free && !bgData.own);
			if(lvObj != null)
				lvObj.SetActive(bgCfg.priceType == PriceType.level && !bgData.own);
			if(bgData!=null)
				noItem.SetActive(!bgData.own);
			else
				Debug.Log("bgcfg.id "+bgCfg.id);
			// The selection marker follows currentBgId, so MenuBgShop refreshes every item
			// whenever that id changes.
			SelectItem.SetActive(UnlockDataStore.Instance.currentBgId.Value == bgCfg.id);	
		}
	}
}
