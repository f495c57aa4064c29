/*
 * Hooks itself to the sibling Button's click in Awake, if a Button exists, and on click opens the
 * rate-us or more-games URL or starts the remove-ads purchase according to eventType; other values
 * do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenLinkButton : MonoBehaviour
{
    public FBAnalyticsEvent eventType;

    void Awake()
    {
        if (GetComponent<Button>())
        {
            GetComponent<Button>().onClick.AddListener(OpenLink);
        }
    }

    private void OpenLink()
    {
        switch (eventType)
        {
            case FBAnalyticsEvent.RATEUS:
                Application.OpenURL(GlobalStringsContainer.RATEUS);
                break;
            case FBAnalyticsEvent.MOREGAMES:
                Application.OpenURL(GlobalStringsContainer.MOREGAMES);
                break;
            case FBAnalyticsEvent.REMOVEADS:

                CustomAdsManager.instance.BuyProduct(GlobalStringsContainer.REMOVEADS);
                break;
            default:
                break;
        }
    }
}
