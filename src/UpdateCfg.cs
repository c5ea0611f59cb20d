using UnityEngine;

/// <summary>
/// Serializable so the Inspector and JsonUtility can fill these fields.
/// </summary>
[System.Serializable]
public class UpdateCfg 
{
	public int diamond;
	public int target;
}
