/*
 * Asks the Apple store to restore past purchases, only on iPhone, macOS and tvOS players; other
 * platforms do nothing.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UniRx;

public class RestoreIAP : MonoBehaviour {
  public BoolValue noAdsValue;
  public void RestoreTransactions() {
    Debug.Log("RestoreIAP RestoreTransactions");
    if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.tvOS) {

      Debug.Log("RestoreIAP RestoreTransactions 1");

      CodelessIAPStoreListener.Instance.ExtensionProvider.GetExtension<IAppleExtensions>().RestoreTransactions(OnTransactionsRestored);
    }
  }

  void OnTransactionsRestored(bool success) {
    if(success) {
      noAdsValue.prop.Value = true;
    }
    // Success sets the no-ads flag and stores 1; failure stores 0 but leaves the in-memory flag as
    // it was.
    PlayerPrefs.SetInt("NoAds", success ? 1 : 0);
    Debug.Log("RestoreIAP Transactions restored " + success);
  }
}
