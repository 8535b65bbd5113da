/*
 * Decides when the player becomes the AI's target and pushes that target into the behavior tree.
 * While no target is held, a coroutine tests the player's position against the collider's world
 * bounds every refreshSearchInterval seconds, as a sphere or a box depending on the collider type.
 * A new target is written to the tree's "currentTarget" variable, the tree is restarted, and
 * onTargetDetected fires. SetNewTarget takes the same path for targets chosen from outside, while
 * Reset clears the target without restarting the tree.
 */
using System.Collections;
using BehaviorDesigner.Runtime;
using UnityEngine;

public class TargetDetector : MonoBehaviour
{
    private enum DetectionMode
    {
        Sphere,
        Box
    }

    [SerializeField]
    private Collider m_Collider;

    public BehaviorTree aiBehavior;

    [Space(10)]
    public GameObjectEvent onTargetDetected;

    private GameObject currentTarget;
    /// <summary>
    /// Fetched from the tree on first use and then cached.
    /// </summary>
    private SharedGameObject aiTargetVariable;
    private WaitForSeconds refreshWaitDuration;
    private Transform m_ColliderTransform;

    [Space(10)]
    public float refreshSearchInterval = 1f;
    private float remainingRememberTargetTime = -1f;

    private DetectionMode m_DetectionMode;

    public GameObject CurrentTarget { get { return currentTarget; } }

    public SharedGameObject AiTargetVariable
    {
        get
        {
            if (aiTargetVariable == null)
            {
                aiTargetVariable = (SharedGameObject)aiBehavior.GetVariable("currentTarget");
            }
            return aiTargetVariable;
        }
    }

    void Awake()
    {
        InitCollider();

        // Built once, so changing refreshSearchInterval after Awake does not change the wait.
        refreshWaitDuration = new WaitForSeconds(refreshSearchInterval);
    }

    void InitCollider()
    {
        // When no collider is assigned, a SphereCollider on this object is preferred over a
        // BoxCollider.
        if (m_Collider == null)
        {
            m_Collider = GetComponent<SphereCollider>();

            if (m_Collider == null)
            {
                m_Collider = GetComponent<BoxCollider>();
            }
        }

        // Only a BoxCollider gets box detection; any other collider type is tested as a sphere.
        if (m_Collider is BoxCollider)
        {
            m_DetectionMode = DetectionMode.Box;
        }
        else
        {
            m_DetectionMode = DetectionMode.Sphere;
        }

        m_ColliderTransform = m_Collider.transform;
    }

    void OnEnable()
    {
        // Started on each enable; OnDisable stops it, so re-enabling does not stack loops.
        StartCoroutine(ContinuousDetectionCoroutine());
    }

    public void SetNewTarget(GameObject newTarget)
    {
        // Assigning the same target again does nothing, so the tree is not restarted.
        if (currentTarget != newTarget)
        {
            // Set current target to given target.
            currentTarget = newTarget;

            // Init target and reset in every var.
            RefreshCurrentThreat();
        }
    }

    void Update()
    {
        // Decrements only while positive; the field starts at -1.
        if (remainingRememberTargetTime > 0f)
        {
            remainingRememberTargetTime -= Time.deltaTime;
        }
    }

    IEnumerator ContinuousDetectionCoroutine()
    {
        // The first search runs one frame after enabling, and later searches run once per
        // interval.
        yield return null; // Wait one frame.

		while (true)
		{
            // Searching pauses while a target is held and resumes only after Reset or
            // SetNewTarget(null).
            if (currentTarget == null)
			{
				RefreshNearestThreat();
			}

			yield return refreshWaitDuration;
		}
	}

    void RefreshNearestThreat()
    {
        bool shoudRefreshTarget = false;

        if (m_DetectionMode == DetectionMode.Sphere)
        {
            Collider collider = m_Collider;

            // Example: bounds extents of (1, 2, 1.5) give a radius of 2, so a player 1.8 from the
            // bounds center is detected.
            float distance = Vector3.Distance(collider.bounds.center, Player.Current.Transform.position);

            // The radius is the largest half size of the world bounds: a sphere's radius scaled by
            // the largest axis of the lossy scale, the sphere around any other shape.
            shoudRefreshTarget = distance < collider.bounds.extents.HighestValue(); 
        }
        else
        {
            BoxCollider collider = (BoxCollider) m_Collider;

            // Uses axis-aligned world bounds, so a rotated box detects within its enclosing
            // axis-aligned box.
            shoudRefreshTarget = collider.bounds.Contains(Player.Current.Transform.position);
        }
        
        if (shoudRefreshTarget && currentTarget != Player.Current)
        {
            currentTarget = Player.Current.gameObject;

            RefreshCurrentThreat();
        }
    }

    void RefreshCurrentThreat()
    {
        // The variable is written before the restart so the restarted tree begins with the new
        // target.
        AiTargetVariable.Value = currentTarget;

        aiBehavior.DisableBehavior();
        aiBehavior.EnableBehavior();

        // Listeners receive the new target, which is null when SetNewTarget(null) replaces a held
        // target.
        onTargetDetected.Invoke(currentTarget);
    }

    public void Reset()
    {
        // Unlike SetNewTarget, this neither restarts the tree nor fires the event; the next search
        // cycle can select the player again.
        currentTarget = null;
		AiTargetVariable.Value = null;
    }

	void OnDisable()
	{
		StopAllCoroutines();
	}

	void OnDestroy()
	{
		StopAllCoroutines();
	}
}
