/*
 * Asset listing every car config, with linear lookups by id.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CarCfgDic", menuName = "Car/CarCfgDic", order = 0)]
public class CarCfgDic:ScriptableObject
{
    public CarCfg[] cars;

    public CarCfg GetCarCfg(int id)
    {
        for (int i = 0; i < cars.Length; i++)
        {
            CarCfg car = cars[i];
            if (id == car.id)
                return car;
        }

        // Null when no config has this id.
        return null;
    }

    public int GetIndex(int id)
    {
        for (int i = 0; i < cars.Length; i++)
        {
            if (cars[i].id == id)
                return i;
        }

        // An unknown id yields 0, the index of the first car.
        return 0;
    }



}
