/*
 * When the referenced TargetDetector reports a target, this component waits relayDelay seconds. It
 * then finds colliders on broadcastLayerMask inside broadcastSphere's radius, scaled by
 * lossyScale.HighestValue(), and hands the target to the TargetDetector of every
 * BroadcastDetectionListener found. Each detection starts its own coroutine, so overlapping relays
 * run independently.
 */
using System.Collections;
using UnityEngine;

public class BroadcastDetectionEmitter : MonoBehaviour
{
    public TargetDetector targetDetector;

    public float relayDelay;

    public SphereCollider broadcastSphere;
    public LayerMask broadcastLayerMask;

    private Transform cacheTransform;

    private WaitForSeconds waitDelay;

    /// <summary>
    /// All emitters share this buffer, which works because the fill and the loop run with no yield
    /// between them. At most 100 colliders are considered per broadcast.
    /// </summary>
    private static Collider[] results = new Collider[100];

    public TargetDetector TargetDetector => targetDetector;

    private void Awake()
    {
        // The wait object is built once, so changing relayDelay later only decides whether the
        // wait happens, not how long it lasts.
        waitDelay = new WaitForSeconds(relayDelay);
        cacheTransform = transform;
        targetDetector.onTargetDetected.AddListener(OnTargetDetected);
    }

    private void OnTargetDetected(GameObject target)
    {
        StartCoroutine(BroadcastDetectedTargetCo(target));
    }

    private IEnumerator BroadcastDetectedTargetCo(GameObject target)
    {
        if(relayDelay > 0.0f)
            yield return waitDelay;

        float radius = broadcastSphere.radius * cacheTransform.lossyScale.HighestValue();
        int nbResults = Physics.OverlapSphereNonAlloc(broadcastSphere.bounds.center, radius, results, broadcastLayerMask);
        for (int i = 0; i < nbResults; i++)
        {
            var listener = results[i].gameObject.GetComponent<BroadcastDetectionListener>();
            if (listener)
            {
                listener.TargetDetector.SetNewTarget(target);
            }
        }
    }
}
