/*
 * Tracks the transforms of objects that are inside this trigger and on the target layers, exposed
 * through TargetsList. Entering adds a transform once and exiting removes it. Update drops entries
 * whose objects were destroyed or moved off the target layers, and draws a debug ray over the
 * rest.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof (Collider))]
public class StoreTargetsInTrigger : MonoBehaviour
{
    [Header("Lock parameters")]
    [SerializeField]
    private LayerMask targetsLayerMask;

    private Collider _collider;
    private Transform currentTarget;
    private List<Transform> targets = new List<Transform>();

    public List<Transform> TargetsList { get { return targets; } }

    protected void Awake()
    {
        _collider = GetComponent<Collider>();
        // The collider is forced to be a trigger so the enter and exit callbacks fire instead of
        // physical collisions.
        _collider.isTrigger = true;
    }

    public void Update()
    {
        // Iterates backwards so that RemoveAt does not shift entries not yet visited.
        for (int i = targets.Count - 1; i >= 0; i--)
        {
            // A destroyed object may never send an exit, and layer changes are not reported, so
            // both are rechecked every frame.
            if (targets[i] == null || !targetsLayerMask.IsInMask(targets[i].gameObject.layer))
            {
                targets.RemoveAt(i);
            }
            else
            {
                Debug.DrawRay(targets[i].position, Vector3.up * 5f, Color.green);
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        GameObject otherObject = other.gameObject;

        if (targetsLayerMask.IsInMask(otherObject.layer))
        {
            Transform otherTransform = otherObject.transform;
            // Contains keeps one entry per transform when several colliders on the same object
            // enter.
            if (!targets.Contains(otherTransform))
            {
                targets.Add(otherTransform);
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        GameObject otherObject = other.gameObject;
        // Removal does not check the layer, so a target that changed layer while inside is still
        // removed.
        Transform otherTransform = otherObject.transform;

        if (targets.Contains(otherTransform))
        {
            targets.Remove(otherTransform);
        }
    }
}
