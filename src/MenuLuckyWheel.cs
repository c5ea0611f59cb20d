/*
 * Runs a prize wheel menu: Show fades the panel in and resets the wheel, the start button moves
 * the spin into its ramp-up phase, and Update drives the spin through its states until it stops.
 * CheckPrize then maps the final angle to one of eight 45-degree slots, ShowPrize snaps the wheel
 * to that slot, credits the prize and pops up the prize panel. The get-prize button closes the
 * menu, while a rise in the ad counter reruns Show for one more spin.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class MenuLuckyWheel : MonoBehaviour
{
    public LuckyWheelCfg cfg;

    public Text[] priceTxts;
    public GameObject PrizeCanvas;

    public Transform PrizePanel;
    public GameObject PrizeEffect;
    public Text prizeText;

    public Button startRotateBtn;
    public Button getPrizeBtn;

    public AdsRotateAgain adsRotateAgain;

    public GameObject againBtnObj;
    public CanvasGroup canvasGrp;

    private enum WheelState
    {
        start, increaseSpeed, stay, decreaseSpeed, stop
    }

    /// <summary>
    /// Only increaseSpeed, stay and decreaseSpeed move the wheel; start waits for the button, and
    /// stop waits for the next Show.
    /// </summary>
    WheelState state;
    float rotateSpeed;
    public GameObject wheel;
    private float stayTimer;
    private float stayRandomTime;

    private void Start()
    {
        //UI
        startRotateBtn.gameObject.SetActive(true);
        startRotateBtn.OnClickAsObservable()
            .Subscribe(_ =>
            {
                state = WheelState.increaseSpeed;
                startRotateBtn.gameObject.SetActive(false);
            });

        // The counter is zeroed before subscribing so the Where filter fires only on later
        // increases, each of which reruns Show through RotateAgain.
        adsRotateAgain.rotateCount.Value = 0;
        adsRotateAgain.rotateCount
            .Where(n => n > 0)
            .Subscribe(_ => RotateAgain())
            .AddTo(this);

        getPrizeBtn.OnClickAsObservable()
            .Subscribe(_ => OnGetPrize())
            .AddTo(this);
    }

    public void Show()
    {
        canvasGrp.DOFade(1, 0.2f);

        int length = Mathf.Min(cfg.prizes.Length, priceTxts.Length);

        wheel.transform.localRotation = Quaternion.identity;
        wheel.transform.localScale = Vector3.one * 0.2f;
        wheel.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack)
            .OnComplete(() => { 
                startRotateBtn.gameObject.SetActive(true);
            });

        // The extra-spin button is offered only while no extra spin has been granted.
        againBtnObj.SetActive(adsRotateAgain.rotateCount.Value == 0);
        PrizeEffect.SetActive(false);
        // The length of the full-speed phase is drawn once per spin.
        stayRandomTime = UnityEngine.Random.Range(cfg.stayTimeMin, cfg.stayTimeMax);
        for (int i = 0; i < length; i++) {
            priceTxts[i].text = cfg.prizes[i].ToString();
        }
        state = WheelState.start;
        stayTimer = 0f;
    }

    public IObservable<Unit> FinishObservable()
    {
        return getPrizeBtn.OnClickAsObservable()
            .TakeUntilDisable(this);
    }

    void Update()
    {
        if (state == WheelState.increaseSpeed)
        {
            rotateSpeed += cfg.addSpeed * Time.deltaTime;
            // Clamping makes rotateSpeed land exactly on staySpeed, so the equality test below can
            // succeed; with addSpeed 360 and staySpeed 720 the ramp takes two seconds.
            rotateSpeed = Mathf.Clamp(rotateSpeed, 0f, cfg.staySpeed);
            if (rotateSpeed == cfg.staySpeed)
            {
                state = WheelState.stay;
            }
        }
        else if (state == WheelState.stay)
        {
            stayTimer += Time.deltaTime;
            if (stayTimer >= stayRandomTime)
            {
                state = WheelState.decreaseSpeed;
            }
        }
        else if (state == WheelState.decreaseSpeed)
        {
            rotateSpeed -= cfg.addSpeed * Time.deltaTime;
            rotateSpeed = Mathf.Clamp(rotateSpeed, 0f, cfg.staySpeed);
            // Clamping to 0 makes this exact test fire, and switching to stop first keeps
            // CheckPrize from running again on later frames.
            if (rotateSpeed == 0)
            {
                state = WheelState.stop;
                CheckPrize();
            }
        }

        if (state == WheelState.increaseSpeed
            || state == WheelState.stay
            || state == WheelState.decreaseSpeed)
        {
            wheel.transform.Rotate(rotateSpeed * Vector3.forward * Time.deltaTime);
        }
    }

    void CheckPrize()
    {
        // Adding 22.5 centres each 45-degree slot on its multiple of 45: z = 100 gives 122.5 / 45
        // = 2.7, slot 2, and z = 350 wraps to 12.5, slot 0.
        int p = Mathf.FloorToInt(((wheel.transform.rotation.eulerAngles.z + 22.5f) % 360f) / 45f);
        Debug.Log("prize " + p);
        StartCoroutine(ShowPrize(p));
    }

    IEnumerator ShowPrize(int i)
    {
        Tweener twR = wheel.transform.DORotate(Vector3.forward * i * 45f, 0.3f);
        yield return twR.WaitForCompletion();
        // The slot runs from 0 to 7, so it is clamped to the prize array before indexing.
        int ind = Mathf.Clamp(i, 0, cfg.prizes.Length-1);
        DataStore.Instance.SaveDiamond(cfg.prizes[ind]);
        prizeText.text = "" + cfg.prizes[ind];
        PrizeEffect.SetActive(true);
        PrizeCanvas.SetActive(true);
        PrizePanel.localScale = Vector3.one * 0.1f;
        Tweener tw = PrizePanel.DOScale(Vector3.one, 0.1f).SetEase(Ease.OutBack);
        yield return tw.WaitForCompletion();
    }

    void RotateAgain()
    {
        PrizeCanvas.SetActive(false);
        againBtnObj.SetActive(false);
        Show();
    }

    void OnGetPrize()
    {
        PrizeCanvas.SetActive(false);
        PrizeEffect.SetActive(false);
        againBtnObj.SetActive(adsRotateAgain.rotateCount.Value == 0);
        canvasGrp.DOFade(0, 0.2f).OnComplete(() => {
            gameObject.SetActive(false);
        });
    }
}
