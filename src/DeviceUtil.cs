using UnityEngine;

public static class DeviceUtil
{
    /// <summary>
    /// Physical screen height, e.g. 1920 pixels at 480 dpi gives 4 inches.
    /// </summary>
    public static float GetHeightInInches()
    {
        return Screen.height / Screen.dpi;
    }
}
