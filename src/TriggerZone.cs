using System;
using UnityEngine;

/// <summary>
/// One zone of a TriggerZoneManager: its objects switch on activationTime seconds after the level
/// start or the previous zone, unless the golem reaches disablingCollider first.
/// </summary>
[Serializable]
public class TriggerZone
{
    public Collider disablingCollider;
    public int activationTime;
    public GameObject[] activatedGameObjects;
}
