/*
 * When the Button or Toggle on the same object is used, logs a general event through
 * CustomAdsManager, named as eventType's text followed by "Button Clicked", with a value of 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class FBEventLogger : MonoBehaviour {
    public FBAnalyticsEvent eventType;

    void Awake() {
        if (GetComponent<Button>()) {
            GetComponent<Button>().onClick.AddListener(LogFbEvent);
        }

        if (GetComponent<Toggle>()) {
            GetComponent<Toggle>().onValueChanged.AddListener(LogFbEvent);
        }
    }

    void LogFbEvent() {
        CustomAdsManager.instance.LogReportGeneralEventEvent(eventType.ToString() + "Button Clicked", 1f);
    }

    void LogFbEvent(bool isOn) {
        // A toggle is logged only when it is switched on.
        if (isOn) {
            CustomAdsManager.instance.LogReportGeneralEventEvent(eventType.ToString() + "Button Clicked", 1f);
        }
    }
}
