using System.IO;
using UnityEngine;

public static class Utility
{
    /// <summary>
    /// The save file of that name in the persistent data folder.
    /// </summary>
    public static string SavedDataPath(string name)
    {
        return Path.Combine(Application.persistentDataPath, name);
    }
}
