using UniRx;
using UnityEngine;
using UnityEngine.Playables;

[CreateAssetMenu(fileName = "StartShowCfgValue", menuName = "Data/StartShowCfgValue", order = 0)]
public class StartShowCfgValue : ScriptableObject
{
    /// <summary>
    /// The show to play; StartShow plays each one it is given and clears isShow.
    /// </summary>
    public ReactiveProperty<PlayableAsset> prop = new ReactiveProperty<PlayableAsset>();
    public ReactiveProperty<bool> isShow = new ReactiveProperty<bool>();
}
