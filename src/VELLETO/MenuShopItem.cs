/*
 * Shows one car slot: Init stores the config and fills the icon and price texts once, and Refresh,
 * which the shop also calls on every selection change, updates ownership visuals and the selection
 * highlight from the store.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace VELLETO
{
    public class MenuShopItem : MonoBehaviour
    {
        public Image icon;
        public GameObject noItem;
        public GameObject SelectItem;
        public GameObject priceObj;
        public GameObject lvObj;
        public Text priceText;
        public Text lvText;
        public Button itemButton;
        public Image progress;

        private CarCfg carCfg;

        public void Init(CarCfg acarCfg)
        {
            carCfg = acarCfg;
            if (carCfg.icon != null) icon.sprite = carCfg.icon;
            if (priceText != null) priceText.text = carCfg.price.ToString();
            if (lvText != null) lvText.text = carCfg.price.ToString();

            Refresh();
        }

        public void Refresh()
        {
            CarData data = DataStore.Instance.GetCarData(carCfg.id);

            // Unowned free or level cars have their icon raised 15 units; all others sit at the
            // origin.
            if (carCfg.priceType == PriceType.free || carCfg.priceType == PriceType.level)
            {
                if (!data.own)
                    icon.rectTransform.anchoredPosition = Vector2.up * 15;
                else
                    icon.rectTransform.anchoredPosition = Vector2.zero;
            }
            else
            {
                icon.rectTransform.anchoredPosition = Vector2.zero;
            }

            progress.fillAmount = carCfg.GetUnlockPrgress();
            // The price marker shows only for unowned free cars, and the level marker only for
            // unowned level cars.
            if (priceObj != null) priceObj.SetActive(carCfg.priceType == PriceType.free && !data.own);
            if (lvObj != null) lvObj.SetActive(carCfg.priceType == PriceType.level && !data.own);

            //if data = null
            if (data != null)
                noItem.SetActive(!data.own);
            else
                Debug.Log("carcfg.id " + carCfg.id);

            // The highlight follows the store's current car id, lighting up the slot whose id
            // matches.
            SelectItem.SetActive(DataStore.Instance.currentCarId.Value == carCfg.id);
        }
    }
}
