/*
 * Plays each non-null timeline asset pushed on the show stream through the director, first
 * clearing its isShow flag; null values are ignored.
 */
using UnityEngine;
using UnityEngine.Playables;
using UniRx;

public class StartShow : MonoBehaviour {
  public PlayableDirector director;
  public StartShowCfgValue showStream;

  private void Start() {
    this.showStream.prop.Subscribe(cfg => Show(cfg)).AddTo(this);
  }

  private void Show(PlayableAsset cfg) {
    if(cfg != null) {
      showStream.isShow.Value = false;
      this.director.Play(cfg);
    }
  }
}
