/*
 * Runs timed zones in sequence. Each zone's objects start hidden and are shown if its deadline
 * passes before something on the layer mask enters the trigger. Start indexes the zones by
 * activation time, and the level-start event arms the earliest one. After that only the head of
 * the sorted list is pending. Either a qualifying trigger entry or a timeout removes it and
 * restarts the clock for the next zone.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerZoneManager : MonoBehaviour, ColliderNotifier.ITriggerListener
{
	[SerializeField] private TriggerZone[] triggerZones;
	[SerializeField] private Vector3 defaultColliderSize = new Vector3(2, 10, 20);
	[SerializeField] private LayerMask layerMask;

	/// <summary>
	/// This is the delay in seconds counted from lastSetNextTriggerActivationTime, and it becomes
	/// -1 once no zones remain.
	/// </summary>
	private float nextTriggerActivationTime = 0;
	private float lastSetNextTriggerActivationTime = 0;
	private bool started;

	/// <summary>
	/// The list is keyed by activation time, so Keys[0] and Values[0] are always the earliest
	/// pending zone.
	/// </summary>
	private SortedList<int, TriggerZone> sortedTriggers;

	public float NextTriggerActivationTime { get { return nextTriggerActivationTime; } }
	public float LastSetNextTriggerActivationTime { get { return lastSetNextTriggerActivationTime; } }
	public bool Started { get { return started; } }

	private void Start()
	{
		sortedTriggers = new SortedList<int, TriggerZone>();
		for (int i = 0; i < triggerZones.Length; i++)
		{
			var triggerZone = triggerZones[i];
			// Zones with no collider or a non-positive time are skipped, so their objects are
			// neither hidden nor shown here.
			if (triggerZone.disablingCollider != null && triggerZone.activationTime > 0)
			{
				var colliderNotifier = triggerZone.disablingCollider.gameObject.AddComponent<ColliderNotifier>();
				colliderNotifier.RegisterTriggerListener(this);
				ToggleGameObjects(triggerZone, false);
				// Keys must be unique. A second zone with the same time is left out of the
				// sequence, but its objects stay hidden and its collider still reports entries.
				if (!sortedTriggers.ContainsKey(triggerZone.activationTime))
					sortedTriggers.Add(triggerZone.activationTime, triggerZone);
			}
		}

		// Without a LevelProgressionManager, started stays false and no zone ever fires by
		// timeout.
		if (LevelProgressionManager.Instance != null)
		{
			LevelProgressionManager.Instance.OnLevelStarted += OnLevelStarted;
		}
	}

	private void OnLevelStarted()
	{
		if (sortedTriggers.Count > 0)
		{
			nextTriggerActivationTime = sortedTriggers.Keys[0];
			lastSetNextTriggerActivationTime = Time.time;
			started = true;
		}
	}

	void ColliderNotifier.ITriggerListener.OnTriggerEnter(Collider other)
	{
		if (sortedTriggers.Count > 0)
		{
			var trigger = sortedTriggers.Values[0];
			// Reaching the zone in time disables its collider and removes it, so its objects are
			// never shown.
			if (layerMask.IsInMask(other.gameObject.layer))
			{
				trigger.disablingCollider.enabled = false;
				sortedTriggers.Remove(trigger.activationTime);
				SetNextTriggerTime();
			}
		}
	}

	void ColliderNotifier.ITriggerListener.OnTriggerExit(Collider other)
	{
	}

	private void Update()
	{
		if (sortedTriggers.Count == 0)
		{
			return;
		}

		if (nextTriggerActivationTime == -1)
		{
			enabled = false;
			return;
		}
		// Times count from the level start or the previous zone. For example, 30 fires on the
		// first frame more than 30 seconds after that.
		if (started && lastSetNextTriggerActivationTime + nextTriggerActivationTime < Time.time)
		{
			// Time ran out, so the earliest zone's objects are shown and it is removed.
			var trigger = sortedTriggers.Values[0];
			ToggleGameObjects(trigger, true);
			sortedTriggers.Remove(trigger.activationTime);
			SetNextTriggerTime();
		}
	}

	/// <summary>
	/// Each removal resets the reference time to now, so deadlines chain one after another.
	/// </summary>
	private void SetNextTriggerTime()
	{
		if (sortedTriggers.Count > 0)
		{
			nextTriggerActivationTime = sortedTriggers.Keys[0];
			lastSetNextTriggerActivationTime = Time.time;
		}
		else
		{
			nextTriggerActivationTime = -1;
		}
	}

	private void ToggleGameObjects(TriggerZone triggerZone, bool mode)
	{
		if (triggerZone.activatedGameObjects != null)
		{
			foreach (var go in triggerZone.activatedGameObjects)
			{
				go.SetActive(mode);
			}
		}
	}

	/// <summary>
	/// Grows the array by one and adds a zone with a new trigger BoxCollider under this object,
	/// sized by defaultColliderSize. Start ignores the zone until it has a positive activation
	/// time.
	/// </summary>
	public void AddTriggerZone()
	{
		var oldList = triggerZones;
		triggerZones = new TriggerZone[triggerZones.Length + 1];
		for (int i = 0; i < oldList.Length; i++)
		{
			triggerZones[i] = oldList[i];
		}
		var newTrigger = new TriggerZone { };
		var collGO = new GameObject("TriggerZoneDisabling");
		var col = collGO.AddComponent<BoxCollider>();
		col.isTrigger = true;
		col.size = defaultColliderSize;
		collGO.transform.parent = this.transform;
		newTrigger.disablingCollider = col;
		triggerZones[triggerZones.Length - 1] = newTrigger;
		Debug.Log("Please set an Activation Time for this trigger and the objects activated when the trigger isn't reached on time");
	}

	/// <summary>
	/// Unity also calls Reset when the component is reset in the editor. It empties the zones and
	/// immediately destroys every GameObject holding a BoxCollider here or in children, not only
	/// the ones AddTriggerZone made.
	/// </summary>
	public void Reset()
	{
		triggerZones = new TriggerZone[0];
		var colliders = GetComponentsInChildren<BoxCollider>();
		for (int i = 0; i < colliders.Length; i++)
		{
			DestroyImmediate(colliders[i].gameObject);
		}
	}
}
