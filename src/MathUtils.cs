using UnityEngine;

public static class MathUtils
{
    /// <summary>
    /// Rounds to the nearest multiple of step, e.g. 0.437 with step 0.1 gives 0.4.
    /// </summary>
    public static float Round(float aValue, float aStep)
    {
        return Mathf.RoundToInt(aValue / aStep) * aStep;
    }
}
