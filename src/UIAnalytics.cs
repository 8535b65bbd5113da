using UnityEngine;

public class UIAnalytics : MonoBehaviour
{
    public void SendDesignEvent(string value)
    {
        // Forwards the string unchanged to GameAnalytics as a design event identifier.
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent(value);
    }
}
