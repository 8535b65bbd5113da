/*
 * Abstract base for components that report a float priority through GetPriority, which each
 * subclass computes.
 */
using UnityEngine;

public abstract class PriorityCalculator : MonoBehaviour
{
    public abstract float GetPriority();
}
