/*
 * Test buttons that drive AdsYomob. They preload, and for the relive, end and earnDiamond types
 * they offer both a real show and the SDK test view. Each method does nothing while
 * AdsYomob.Instance is unset.
 */
using UnityEngine;

public class TestAds : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void LoadAds()
    {
        if(AdsYomob.Instance!=null)
        AdsYomob.Instance.PreloadAd();
    }

    /// <summary>
    /// ShowAd emits nothing when the scene is not ready, so a press before preloading finishes only
    /// logs.
    /// </summary>
    public void ShowAd()
    {
        if(AdsYomob.Instance!=null)
        AdsYomob.Instance.ShowAd(AdsType.relive);
    }

    public void ShowTestAd()
    {
        if(AdsYomob.Instance!=null)
        AdsYomob.Instance.ShowTestView(AdsType.relive);
    }

    public void ShowAd1()
    {
        if(AdsYomob.Instance!=null)
        AdsYomob.Instance.ShowAd(AdsType.end);
    }

    public void ShowTestAd1()
    {
        if(AdsYomob.Instance!=null)
        AdsYomob.Instance.ShowTestView(AdsType.end);
    }

    public void ShowAd2()
    {
        if(AdsYomob.Instance!=null)
        AdsYomob.Instance.ShowAd(AdsType.earnDiamond);
    }

    public void ShowTestAd2()
    {
        if(AdsYomob.Instance!=null)
        AdsYomob.Instance.ShowTestView(AdsType.earnDiamond);
    }
}
