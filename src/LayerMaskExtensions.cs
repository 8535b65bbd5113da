using UnityEngine;

public static class LayerMaskExtensions
{
    public static bool IsInMask(this LayerMask aMask, int aLayer)
    {
        return (aMask.value & (1 << aLayer)) != 0;
    }

    /// <summary>
    /// Layer index of the mask's bit, e.g. a mask of 256 gives layer 8; an empty mask gives 0.
    /// </summary>
    public static int GetLayerValue(this LayerMask aMask)
    {
        for (int layer = 0; layer < 32; layer++)
        {
            if (aMask.IsInMask(layer))
            {
                return layer;
            }
        }
        return 0;
    }
}
