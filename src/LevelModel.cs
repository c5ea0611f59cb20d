/*
 * A shared asset holding the chosen chapter and level numbers as reactive ints, both starting at
 * 0.
 */
using UniRx;
using UnityEngine;

[CreateAssetMenu(fileName = "LevelModel", menuName = "Data/LevelModel", order = 0)]
public class LevelModel : ScriptableObject
{
    public IntReactiveProperty chapterNum = new IntReactiveProperty();
    public IntReactiveProperty levelNum = new IntReactiveProperty();
}
