/*
 * Marks an object as a broadcast receiver and exposes its TargetDetector.
 */
using UnityEngine;
using UnityEngine.Events;

public class BroadcastDetectionListener : MonoBehaviour
{
    public TargetDetector targetDetector;

    public TargetDetector TargetDetector => targetDetector;
}
