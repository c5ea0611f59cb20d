/*
 * Object pool of ComboText popups; when the pool needs a new one it clones the prefab and parents
 * it under the transform given at construction, keeping popups inside that UI hierarchy.
 */
using UnityEngine;
using UniRx.Toolkit;

public class ComboTextPool : ObjectPool<ComboText> {
  private readonly ComboText prefab;
  private readonly Transform hierarchyParent;

  public ComboTextPool(ComboText prefab, Transform hierachyParent) {
    this.prefab = prefab;
    this.hierarchyParent = hierachyParent;
  }

  protected override ComboText CreateInstance() {
    var clone = GameObject.Instantiate(prefab);
    clone.transform.SetParent(hierarchyParent);
    return clone;
  }
}
