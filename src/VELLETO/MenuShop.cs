/*
 * Lists car configs in the shop slots and keeps them in sync with the store: every change of the
 * selected car id refreshes the slots, and the diamond count is bound to the money text. Each
 * enable reinitialises the slots and wires their buttons to OnItemClick.
 */
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace VELLETO
{
    public class MenuShop : MonoBehaviour
    {
        public CarCfgDic carCfgDic;
        public MenuShopItem[] items;
        public Text moneyText;
        public Button homeBtn;

        public MenuShopMessage shopMsg;

        private int currentId;

        void Start()
        {
            DataStore.Instance.currentCarId
                .Subscribe(id =>
                {
                    OnSelectChange(id);
                })
                .AddTo(this);

            DataStore.Instance.diamond.SubscribeToText(moneyText)
                .AddTo(this);
        }

        void OnEnable()
        {
            // Runs on every enable. Its click subscriptions end on disable, so each item keeps one.
            Init();
        }

        void OnSelectChange(int id)
        {
            Debug.Log("Select " + id);
            currentId = id;

            // Only slots that have both a config and an item are touched; extra configs or items
            // are ignored.
            int length = Mathf.Min(carCfgDic.cars.Length, items.Length);
            for (int i = 0; i < length; i++)
            {
                items[i].Refresh();
            }
        }

        void Init()
        {
            Debug.Log("MenuShop init");
            //generate items UI
            int cfgLength = carCfgDic.cars.Length;
            int length = Mathf.Min(cfgLength, items.Length);
            for (int i = 0; i < length; i++)
            {
                // The config is copied into a local on each iteration so each click lambda
                // captures its own car.
                CarCfg cfg = carCfgDic.cars[i];
                items[i].Init(cfg);
                items[i].itemButton.OnClickAsObservable()
                    .ThrottleFirstFrame(10)
                    .TakeUntilDisable(this)
                    .Subscribe(_ => OnItemClick(cfg))
                    .AddTo(this);
            }
        }

        public void OnItemClick(CarCfg carCfg)
        {
            // Clicking the already selected car does nothing; an owned car becomes selected, which
            // triggers OnSelectChange through the subscription, and an unowned one opens the
            // purchase dialog.
            if (currentId != carCfg.id)
            {
                CarData data = DataStore.Instance.GetCarData(carCfg.id);
                if (data.own)
                {
                    DataStore.Instance.currentCarId.Value = carCfg.id;
                } else
                {
                    shopMsg.gameObject.SetActive(true);
                    shopMsg.Init(carCfg);
                    
                }
            }
        }
    }
}
