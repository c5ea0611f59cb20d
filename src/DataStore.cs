/*
 * Persistent player data kept as a ScriptableObject singleton: selected car, diamond balance,
 * per-car ownership, and level experience held in reactive properties. LoadFromJSONorDefault
 * builds the instance from the saved file, or from a copy of a template when there is none. After
 * that, mutating methods change values and call SaveToJSON, which writes the whole object back
 * through EncryptorDecryptor.
 */
using UnityEngine;
using System.Linq;
using System.IO;
using UniRx;

[CreateAssetMenu(fileName = "DataStore", menuName = "Data/DataStore", order = 0)]
public class DataStore : ScriptableObject
{
    private static DataStore _instance;

    public IntReactiveProperty currentCarId = new IntReactiveProperty();
    public IntReactiveProperty diamond = new IntReactiveProperty();

    public CarData[] carDatas;
    public IntReactiveProperty level = new IntReactiveProperty();

    public IntReactiveProperty exp = new IntReactiveProperty();
    /// <summary>
    /// Clearing level n needs 30 × (n + 1) experience, so level 0 needs 30 and level 1 needs 60.
    /// </summary>
    public const float expLevelRatio = 30f;
    public ReactiveProperty<float> expPercent = new ReactiveProperty<float>();
    public CarData GetCarData(int id)
    {
        foreach (CarData data in carDatas)
        {
            if (data.id == id)
                return data;
        }

        return null;
    }

    public void AppendCarData(CarCfgDic cfgdic)
    {
        // Runs only when the config lists more cars than are stored. Ids without an entry get a
        // new CarData with own false, and existing entries keep their ownership.
        if (cfgdic.cars.Length > carDatas.Length)
        {
            System.Collections.Generic.List<CarData> carList = new System.Collections.Generic.List<CarData>(carDatas);
            for (int i = 0; i < cfgdic.cars.Length; i++)
            {
                if (GetCarData(cfgdic.cars[i].id) == null)
                {
                    CarData carData = new CarData();
                    carData.id = cfgdic.cars[i].id;
                    carList.Add(carData);
                }
            }

            carDatas = carList.ToArray();
            SaveToJSON();

        }
    }

    public CarData GetCurrentCarData()
    {
        return GetCarData(currentCarId.Value);
    }

    public int GetUnlockCount()
    {
        int num = 0;
        foreach (CarData data in carDatas)
        {
            if (data.own)
                num++;
        }

        return num;
    }

    public void UnlockByLevel(CarData data)
    {

        if (data != null && !data.own)
        {
            data.own = true;
            currentCarId.Value = data.id;
            SaveToJSON();
        }
    }

    public void BuyCar(CarCfg carCfg)
    {
        CarData data = GetCarData(carCfg.id);
        // IsMoneyEnoughBuyCar rejects an unknown id, so data is not null inside this branch.
        if (IsMoneyEnoughBuyCar(carCfg))
        {
            data.own = true;
            currentCarId.Value = carCfg.id;
            diamond.Value = diamond.Value - carCfg.price;
            SaveToJSON();
        }
    }

    public bool IsMoneyEnoughBuyCar(CarCfg carCfg)
    {
        CarData data = GetCarData(carCfg.id);
        // True only for a known, unowned car when diamond is at least price; for example, 100
        // diamonds can buy a car priced 100.
        if (data != null && data.own == false && !(diamond.Value < carCfg.price))
        {
            return true;
        }

        return false;
    }

    public void SaveDiamond(int add)
    {
        diamond.Value += add;
        SaveToJSON();
    }

    public float GetLvPercent()
    {
        // exp is stored relative to the current level, so this is progress within it; for example,
        // level 1 with exp 20 gives 20 / 60.
        return exp.Value / lvExp(level.Value);
    }

    public float lvExp(int n)
    {
        return expLevelRatio * (n + 1);
    }


    public int lvMinExp(int n)
    {
        // Total experience needed to reach level n is 30 × n(n+1)/2, which gives 0, 30, 90 and 180
        // for n from 0 to 3.
        return (int)expLevelRatio * n * (n + 1) / 2;
    }


    public void SaveExp(int add)
    {
        if (add <= 0)
            return;

        Debug.Log("expLevelRatio " +expLevelRatio);
        Debug.Log("lv " + level.Value + "add " + add + " lvMin " + lvMinExp(level.Value) + " exp " + exp.Value);
        // The stored values are converted to a total, levels are climbed while the total reaches
        // the next threshold, and the remainder is kept. For example, level 0, exp 0 and add 50
        // give a total of 50, which passes 30 but not 90, so the result is level 1 with exp 20.
        int _exp = lvMinExp(level.Value) + exp.Value + add;

        int n = level.Value;
        while (_exp >= lvMinExp(n + 1))
        {
            Debug.Log("!!!!!!!!! before lv ++ !!!!!!" + n);
            n++;
        }

        level.Value = n;

        exp.Value = _exp - lvMinExp(n);
        SaveToJSON();
    }


    #region static functions


    const string version = "_0";
    public static DataStore Instance
    {
        get
        {
            // With no loaded instance, this falls back to the first DataStore already in memory.
            if (!_instance)
            {
                var temps = Resources.FindObjectsOfTypeAll<DataStore>();
                _instance = temps.FirstOrDefault();
            }


            return _instance;
        }
    }

    public static void LoadFromJSONorDefault(DataStore template)
    {
        string path = (Utility.SavedDataPath("Tunnel_DataStore" + version));

        // The file name includes version, so a different version string reads a different file.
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

    static void InitializeFromDefault(DataStore settings)
    {
        _instance = Instantiate(settings);
        // These hide flags keep the runtime copy out of the hierarchy and out of saved assets.
        _instance.hideFlags = HideFlags.HideInHierarchy | HideFlags.NotEditable | HideFlags.DontSave;
    }

    static void LoadFromJSON(string path)
    {
        Debug.Log("LoadFromJSON " + path);
        if (_instance) DestroyImmediate(_instance);

        _instance = CreateInstance<DataStore>();
        string encryptText = File.ReadAllText(path);
        // The file text goes through the same EncryptDecrypt call that SaveToJSON uses before
        // writing, and FromJsonOverwrite then fills the fields.
        string jsontext = EncryptorDecryptor.EncryptDecrypt(encryptText);
        JsonUtility.FromJsonOverwrite(jsontext, _instance);
        _instance.hideFlags = HideFlags.HideInHierarchy | HideFlags.NotEditable | HideFlags.DontSave;
    }

    public void SaveToJSON()
    {
        string path = Utility.SavedDataPath("Tunnel_DataStore" + version);
        Debug.LogFormat("Saving DataStore to {0}", path);
        string json = JsonUtility.ToJson(this);
        string encryptText = EncryptorDecryptor.EncryptDecrypt(json);
        FileInfo fileInfo = new FileInfo(path);
        fileInfo.Directory.Create(); // If the directory already exists, this method does nothing.
        File.WriteAllText(path, encryptText);

    }
    #endregion
}
