/*
 * Background shop grid. Each enable pairs items with configs up to the shorter of the two arrays
 * and wires their clicks. Every change of the current background id refreshes all bound items.
 */
using UnityEngine;
using UniRx;

namespace VELLETO
{
	public class MenuBgShop : MonoBehaviour {

		public CarCfgDic bgCfgDic;

		public MenuBgShopItem[] items;

		public MenuShopMessage shopMsg;

		private int currentId = 0;

		// Use this for initialization
		void Start () {
			UnlockDataStore.Instance.currentBgId.Subscribe(id=>{
				OnSelectChange(id);
			}).AddTo(this);
		}

		void OnEnable()
		{
			Init();
		}

		void OnSelectChange(int id)
		{
			Debug.Log("Select "+id);
			currentId = id;
			int m = Mathf.Min(bgCfgDic.cars.Length, items.Length);
			for(int i = 0; i < m; i++)
			{
				items[i].Refresh();
			}
		}

		void Init()
		{
			Debug.Log("MenuBgShop init");

			int m = Mathf.Min(bgCfgDic.cars.Length, items.Length);
			for(int i = 0; i < m; i++)
			{
				var bgCfg = bgCfgDic.cars[i];
				items[i].Init(bgCfg);
				items[i].itemButton.OnClickAsObservable()
				.ThrottleFirstFrame(10)
				.TakeUntilDisable(this)
				.Subscribe(_ =>
					{
						OnItemClick(bgCfg);
					}).AddTo(this);
			}
		}

		public void OnItemClick(CarCfg bgCfg)
		{
			// A click on the current background does nothing. An owned background becomes the
			// current one, and an unowned one opens the shop message for its config.
			if(currentId != bgCfg.id)
			{	
				var bgData = UnlockDataStore.Instance.GetBgData(bgCfg.id);
				if(bgData.own)
				{
					UnlockDataStore.Instance.currentBgId.Value = bgCfg.id;
				}
				else
				{
					shopMsg.gameObject.SetActive(true);
					shopMsg.Init(bgCfg);
				}
			}
		}
	}
}
