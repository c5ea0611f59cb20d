/*
 * Shows a purchase dialog for a locked item; Init must run before a yes click, since it stores the
 * config that OnYesClick buys. A background config is bought through UnlockDataStore when it is
 * affordable; otherwise the car purchase path is tried, and a failed purchase shakes the price
 * text and plays an error sound. No and OK both just hide the dialog.
 */
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class MenuShopMessage : MonoBehaviour
{
    public GameObject priceGrp;
    public GameObject lvGrp;

    public Button yesButton;
    public Button noButton;
    public Button okButton;
    public Text priceText;
    public Text unlockConditionText;
    public Text unlockProgressText;

    public AudioSource asource;
    public AudioClip clickClip;
    public AudioClip clickErrorClip;

    CarCfg targetCfg;
    Vector2 defaultAnchoPos;

    void Start()
    {
        // ThrottleFirstFrame(10) passes a click and ignores further clicks for the next 10 frames,
        // which blocks double purchases.
        yesButton.OnClickAsObservable()
            .ThrottleFirstFrame(10)
            .Subscribe(_ => OnYesClick())
            .AddTo(this);

        noButton.OnClickAsObservable()
            .ThrottleFirstFrame(10)
            .Subscribe(_ => OnNoClick())
            .AddTo(this);

        okButton.OnClickAsObservable()
            .ThrottleFirstFrame(10)
            .Subscribe(_ => OnNoClick())
            .AddTo(this);

        defaultAnchoPos = priceText.rectTransform.anchoredPosition;
    }

    public void Init(CarCfg cfg)
    {
        targetCfg = cfg;
        priceGrp.SetActive(cfg.priceType == PriceType.price);
        lvGrp.SetActive(cfg.priceType != PriceType.price);
        // Shows current diamonds against the price, for example 120 / 300.
        priceText.text = string.Format("{0} / {1}", DataStore.Instance.diamond.Value, cfg.price.ToString());
        unlockConditionText.text = cfg.GetUnlockText();
        unlockProgressText.text = cfg.GetUnlockProgressText();
    }

    void OnYesClick()
    {
        if (targetCfg is BgCfg && UnlockDataStore.Instance.IsMoneyEnoughBuyBg(targetCfg))
        {
            UnlockDataStore.Instance.BuyBg(targetCfg);
            if (clickClip != null) asource.PlayOneShot(clickClip);
            gameObject.SetActive(false);
            return;
        }
        if ( DataStore.Instance.IsMoneyEnoughBuyCar(targetCfg))
        {
            DataStore.Instance.BuyCar(targetCfg);
            if (clickClip != null) asource.PlayOneShot(clickClip);
            gameObject.SetActive(false);
        } else
        {
            // Resetting to the position saved in Start stops a shake that begins mid-shake from
            // leaving the text offset.
            priceText.rectTransform.anchoredPosition = defaultAnchoPos;
            priceText.rectTransform.DOShakeAnchorPos(0.5f, Vector2.right*80, 10, 90);
            if (clickErrorClip != null) asource.PlayOneShot(clickErrorClip);
        }
    }

    void OnNoClick()
    {
        gameObject.SetActive(false);
    }
}
