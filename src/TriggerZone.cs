using System;
using UnityEngine;

/// <summary>
/// One zone of a TriggerZoneManager: its objects switch on at activationTime (seconds of play)
/// unless the golem reaches disablingCollider first.
/// </summary>
[Serializable]
public class TriggerZone
{
    public Collider disablingCollider;
    public int activationTime;
    public GameObject[] activatedGameObjects;
}
