using UnityEngine;

[CreateAssetMenu(fileName = "GameCfg", menuName = "Data/GameCfg", order = 0)]
public class GameCfg : ScriptableObject
{
    /// <summary>
    /// Blocks needed to fill the glass, by the number of blocks hit so far.
    /// </summary>
    public int[] needBlockNumbers;

    /// <summary>
    /// Indexes past either end of the table read its first or last entry, and the result is at
    /// least 1, so callers can divide by it.
    /// </summary>
    public int NeedBlockNumber(int blockNum)
    {
        int index = Mathf.Clamp(blockNum, 0, needBlockNumbers.Length - 1);
        return Mathf.Max(1, needBlockNumbers[index]);
    }
}
