/*
 * Turns a Button click, or a Toggle switching on, into a call to the CustomAdsManager method that
 * adButtonType selects in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;


public class ShowAdButton : MonoBehaviour
{
    public AdButtonType adButtonType;

    private void Awake()
    {
        // Wires whichever of Button and Toggle is on this object; if both are present, both can
        // trigger an ad.
        if(GetComponent<Button>())
        {
            // onClick takes a handler with no parameters, so this picks the ShowAd() overload; the
            // Toggle below picks ShowAd(bool).
            GetComponent<Button>().onClick.AddListener(ShowAd);
        }

        if (GetComponent<Toggle>())
        {
            GetComponent<Toggle>().onValueChanged.AddListener(ShowAd);
        }
    }

    void ShowAd()
    {
        // Each enum value maps to one CustomAdsManager call; any value without a case does
        // nothing.
        switch (adButtonType)
        {
            case AdButtonType.MAINMENU_AD:
                CustomAdsManager.ShowMainMenuAd();
                break;
            case AdButtonType.GPSTART_AD:
                CustomAdsManager.ShowGPStartAd();
                break;
            case AdButtonType.GPEND_AD:
                CustomAdsManager.ShowGPEndAd();
                break;
            case AdButtonType.DAILYREWARD_AD:
                CustomAdsManager.ShowDailyRewardAd();
                break;
            case AdButtonType.KNIFESHOP_AD:
                CustomAdsManager.ShowKnifeShopAd();
                break;
            case AdButtonType.BOSSSHOP_AD:
                CustomAdsManager.ShowBossShopAd();
                break;
            case AdButtonType.TROPHIESSHOP_AD:
                CustomAdsManager.ShowTrophiesShopAd();
                break;
            default:
                break;
        }
    }

    void ShowAd(bool isOn)
    {
        // Switching the toggle off shows nothing; only turning it on runs the same mapping as
        // ShowAd().
        if (isOn)
        {
            switch (adButtonType)
            {
                case AdButtonType.MAINMENU_AD:
                    CustomAdsManager.ShowMainMenuAd();
                    break;
                case AdButtonType.GPSTART_AD:
                    CustomAdsManager.ShowGPStartAd();
                    break;
                case AdButtonType.GPEND_AD:
                    CustomAdsManager.ShowGPEndAd();
                    break;
                case AdButtonType.DAILYREWARD_AD:
                    CustomAdsManager.ShowDailyRewardAd();
                    break;
                case AdButtonType.KNIFESHOP_AD:
                    CustomAdsManager.ShowKnifeShopAd();
                    break;
                case AdButtonType.BOSSSHOP_AD:
                    CustomAdsManager.ShowBossShopAd();
                    break;
                case AdButtonType.TROPHIESSHOP_AD:
                    CustomAdsManager.ShowTrophiesShopAd();
                    break;
                default:
                    break;
            }
        }
    }
}
