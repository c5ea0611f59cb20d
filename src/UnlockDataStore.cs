/*
 * Keeps unlock counters, the current skin id and per-skin ownership in a ScriptableObject
 * singleton, persisted as an encrypted JSON file. LoadFromJSONorDefault should run first,
 * rebuilding the instance from the file or cloning a template. BuyBg, SaveToday and AppendBgData
 * each save right after changing state.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Linq;
using System;
using UniRx;

[CreateAssetMenu(fileName = "UnlockDataStore", menuName = "Data/UnlockDataStore", order = 0)]
public class UnlockDataStore : ScriptableObject
{
	[Header("Unlock Conditions")]
	public IntReactiveProperty blockNum = new IntReactiveProperty();
	public IntReactiveProperty gameNum = new IntReactiveProperty();
	public IntReactiveProperty countinueLoginNum = new IntReactiveProperty();
	public IntReactiveProperty reviveNum = new IntReactiveProperty();
	public IntReactiveProperty slowNum = new IntReactiveProperty();
	public IntReactiveProperty totalHistoryScore = new IntReactiveProperty();

	[Header("current bg")]
	public IntReactiveProperty currentBgId = new IntReactiveProperty();

	public string loginTimeStr;
	private DateTime loginTime;
	[Header("bg datas")]
	public CarData[] bgDatas;

	private static UnlockDataStore _instance;


	/// <summary>
	/// Suffix of the save file name; changing it points loading at a different file, so earlier
	/// saves are not found and defaults load.
	/// </summary>
	static string version="_0";
	/// <summary>
	/// 获取指定皮肤数据
	/// </summary>
	/// <param name="id"></param>
	/// <returns></returns>
	public CarData GetBgData(int id)
	{
		foreach (CarData bg in bgDatas)
		{
			if (bg.id == id)
			{
				return bg;
			}
		}
		return null;
	}



	/// <summary>
	/// 不在当前存档里的皮肤，初始化补全
	/// </summary>
	/// <param name="cfgdic"></param>
	public void AppendBgData(CarCfgDic cfgdic)
	{
		// Runs only when the config lists more cars than the save holds; with 5 configured and 3
		// saved ids, the 2 missing ids are added unowned, then saved.
		if (cfgdic.cars.Length > bgDatas.Length)
		{
			var list = new List<CarData>(bgDatas);
			for (int i = 0; i < cfgdic.cars.Length; i++)
			{
				if (GetBgData(cfgdic.cars[i].id) == null)
				{
					var cardData = new CarData();
					cardData.id = cfgdic.cars[i].id;
					list.Add(cardData);
				}
			}
			bgDatas = list.ToArray();
			SaveToJSON();
		}
	}
	public void BuyBg(CarCfg bgCfg)
	{
		var bgData = GetBgData(bgCfg.id);

		// The check also requires the skin to exist and be unowned, so bgData is non-null here;
		// both stores are saved after diamonds are deducted.
		if (IsMoneyEnoughBuyBg(bgCfg))
		{
			bgData.own = true;
			currentBgId.Value = bgCfg.id;
			DataStore.Instance.diamond.Value-=bgCfg.price;
			this.SaveToJSON();
			DataStore.Instance.SaveToJSON();
		}

	}
	public void SaveLoginTime()
	{
		string format = "yyyy-MM-dd";
		// An empty stored date counts as a first login; a stored date before today increments the
		// counter, while a second call on the same day changes nothing.
		if (string.IsNullOrEmpty(loginTimeStr))
		{
			SaveToday();
		}
		else
		{
			loginTime = DateTime.ParseExact(loginTimeStr, format, null);
			if (loginTime < DateTime.Today)
			{
				SaveToday();
			}
		}
	}

	void SaveToday()
	{
		loginTime = DateTime.Today;
		countinueLoginNum.Value++;
		this.loginTimeStr = loginTime.ToString("yyyy-MM-dd");
		Debug.Log("login tim  "+loginTimeStr+" "+DateTime.Today);
		this.SaveToJSON();
	}

	/// <summary>
	/// 钱够不够  且 未拥有
	/// </summary>
	/// <param name="bgCfg"></param>
	/// <returns></returns>
	public bool IsMoneyEnoughBuyBg(CarCfg bgCfg)
	{
		var bgData = GetBgData(bgCfg.id);
		return bgData != null && !bgData.own && DataStore.Instance.diamond.Value >= bgCfg.price;
	}

	public static UnlockDataStore Instance
	{
		get
		{
			// A destroyed instance also tests false, which triggers a search of every loaded
			// UnlockDataStore object.
			if (!_instance)
			{
				UnlockDataStore[] arr = Resources.FindObjectsOfTypeAll<UnlockDataStore>();	
				_instance = arr.FirstOrDefault();
			}
			return _instance;
		}
	}

	public static void LoadFromJSONorDefault(UnlockDataStore template)
	{
		string path = Utility.SavedDataPath("Tunnel_UnlockDataStore"+version);
		if (File.Exists(path))
		{
			LoadFromJSON(path);
		}
		else
		{
			
			Debug.Log("LoadDefault , file not exist" + path);
			InitializeFromDefault(template);
		}
	}
	static void InitializeFromDefault(UnlockDataStore settings)
	{
		// Cloning the template keeps runtime changes off the asset; HideAndDontSave keeps the
		// clone hidden and out of saved data.
		_instance = Instantiate(settings);
		_instance.hideFlags = HideFlags.HideAndDontSave;

	}

	static void LoadFromJSON(string path)
	{
		Debug.Log("LoadFromJSON " + path);
		if (_instance)
		{
			DestroyImmediate(_instance);
		}
		_instance = ScriptableObject.CreateInstance<UnlockDataStore>();
		string jsonString = File.ReadAllText(path);
		// SaveToJSON makes the same EncryptDecrypt call, so applying it twice must restore the
		// original text.
		string jsonDecrypted = EncryptorDecryptor.EncryptDecrypt(jsonString);
		JsonUtility.FromJsonOverwrite(jsonDecrypted, _instance);

		_instance.hideFlags = HideFlags.HideAndDontSave;

	}

	public void SaveToJSON()
	{
		string path = Utility.SavedDataPath("Tunnel_UnlockDataStore"+version);
		Debug.LogFormat("Saving UnlockDataStore to {0}", path);
		string jsonString = JsonUtility.ToJson(this);

		string jsonEncrypted = EncryptorDecryptor.EncryptDecrypt(jsonString);

		FileInfo jsonFileInfo = new FileInfo(path);
		jsonFileInfo.Directory.Create(); // directory must exist before we can write to file
		File.WriteAllText(path, jsonEncrypted);
	}


}
