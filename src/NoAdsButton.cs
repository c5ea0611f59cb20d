/*
 * Shows the no-ads purchase button only while the no-ads flag is off. The flag is loaded from
 * PlayerPrefs on Awake. A completed purchase sets and stores the flag, reports the price to the ad
 * service if one is present, and passes the receipt to Tenjin as an Android purchase with quantity
 * 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UniRx;

public class NoAdsButton : MonoBehaviour {
  public BoolValue noAdsValue;

  private void Awake() {
    // Subscribed before the stored flag is loaded, so a stored 1 hides the button at once.
    noAdsValue.prop.Subscribe(b => gameObject.SetActive(!b)).AddTo(this);
    noAdsValue.prop.Value = PlayerPrefs.GetInt("NoAds", 0) == 1;
    Debug.Log("NoAdsButton awake "+noAdsValue.prop.Value);
  }

  public void NoAdsComplete(Product product) {
    noAdsValue.prop.Value = true;
    Debug.Log("NoAdsComplete");
    PlayerPrefs.SetInt("NoAds", 1);

    if(AdsYomob.Instance != null) {
      AdsYomob.Instance.ReportRemoveAds(product.metadata.isoCurrencyCode, (float)product.metadata.localizedPrice);
    }
    OnProcessPurchase(product);
  }

  public static void OnProcessPurchase(Product product) {
    string localizedPriceString = product.metadata.localizedPriceString;
    string currencyCode = product.metadata.isoCurrencyCode;

    // Deserialize receipt
    var receipt = (Dictionary<string, object>)MiniJson.JsonDecode(product.receipt);
    // A receipt that does not decode to JSON ends the report here.
    if(receipt == null) {
      return;
    }

    // Deserialize inner JSON within 'Payload'
    string payload = (string)receipt["Payload"];

    string productId = product.definition.id;
    double localizedPrice = 0;
    // If the localized price string does not parse as a number, the price sent is 0.
    double.TryParse(localizedPriceString, out localizedPrice);
    // Payload is itself JSON; its json and signature fields are the store receipt and its
    // signature.
    var googleReceipt = (Dictionary<string, object>)MiniJson.JsonDecode(payload);
    string Receipt = (string)googleReceipt["json"];
    string Signature = (string)googleReceipt["signature"];
    CompletedAndroidPurchase(productId, currencyCode, 1, localizedPrice, Receipt, Signature);
  }

  private static void CompletedAndroidPurchase(string ProductId, string CurrencyCode, int Quantity, double UnitPrice, string Receipt, string Signature) {
    BaseTenjin instance = Tenjin.getInstance("YOUR_TENJIN_API_KEY");
    instance.Transaction(ProductId, CurrencyCode, Quantity, UnitPrice, null, Receipt, Signature);
  }

  private static void CompletedIosPurchase(string ProductId, string CurrencyCode, int Quantity, double UnitPrice, string TransactionId, string Receipt) {
    BaseTenjin instance = Tenjin.getInstance("YOUR_TENJIN_API_KEY");
    instance.Transaction(ProductId, CurrencyCode, Quantity, UnitPrice, TransactionId, Receipt, null);
  }

}
