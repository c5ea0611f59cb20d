using System;
using UnityEngine;

/// <summary>
/// Serialized inside DataStore; id links to CarCfg.id.
/// </summary>
[Serializable]
public class CarData
{
    public int id;

    // own or not
    public bool own;
}
