/*
 * Fires the animator's "FallOnGround" trigger once after a body is knocked back.
 * SetCurrentAttackType arms it for Projection and FastProjection and must be called before the
 * knockback; Update then runs the matching check each frame until it fires. Projection waits for
 * the body to descend toward Ground-tagged geometry within the ray distance, then plays an impact
 * sound. FastProjection waits for horizontal speed to first exceed 5 and then drop below a
 * threshold.
 */
using UnityEngine;

public class TriggerFallAnim : MonoBehaviour
{
    public Rigidbody _rigidbody;
    public Animator animator;
    public GroundTest groundTest;
    public AudioSource impactAudioSource;

    public AudioClipList impactAudioClips;

    [Header("Projection case")]
    public float fallAtGroundDistance = 3f;

    private Transform cacheTransform;

    [Header("FastProjection case")]
    public float fallUnderVelocityX = 2f;
    
    private bool needToTriggerFall;
    private Attack.AttackType currentAttackType;
    private bool hasStartedMoving;


    private void Awake()
    {
        cacheTransform = transform;
    }

    public void SetCurrentAttackType(Attack.AttackType attackType)
    {
        currentAttackType = attackType;

        switch (currentAttackType)
        {
            case Attack.AttackType.FastProjection:
            case Attack.AttackType.Projection:
                needToTriggerFall = true;
                // Resets the speed latch, so a new fast projection must speed up before slowing
                // counts as landing.
                hasStartedMoving = false;
                break;
            default:
                // Any other attack type cancels a pending fall.
                needToTriggerFall = false;
                break;
        }
    }

    // Update is called once per frame
    void Update ()
    {
		if (!needToTriggerFall)
        {
            return;
        }

        switch (currentAttackType)
        {
            case Attack.AttackType.Projection:
                TryTriggerProjectionFall();
                break;
            case Attack.AttackType.FastProjection:
                TryTriggerFastProjectionFall();
                break;
        }
    }

    void TryTriggerFastProjectionFall()
    {
        // Above 5 units per second on X, the body counts as launched and ground tests run; below
        // it, the ground state is forced off and the tests pause.
        if (Mathf.Abs(_rigidbody.velocity.x) > 5.0f)
        {
            hasStartedMoving = true;
            groundTest.TestsEnabled = true;
        }
        else
        {
            groundTest.SetIsOnGround(false);
            groundTest.TestsEnabled = false;
        }

        if (hasStartedMoving)
        {
            // Example: with a threshold of 2, speed dropping from 8 to 1.5 fires the trigger. If
            // the animator is inactive, the check simply repeats on later frames.
            if (Mathf.Abs(_rigidbody.velocity.x) < fallUnderVelocityX && animator.isActiveAndEnabled)
            {
                animator.SetTrigger("FallOnGround");
                needToTriggerFall = false;
            }
        }
    }

    void TryTriggerProjectionFall()
    {
        // While the body is rising, the ground flag is cleared, so only the downward phase can end
        // the fall.
        if (_rigidbody.velocity.y >= 0.0f)
        {
            groundTest.SetIsOnGround(false);
        }

        if (!groundTest.IsOnGround)
        {
            // Only check collision when the body is going down.
            if (_rigidbody.velocity.y < 0.0f)
            {
                Vector3 position = cacheTransform.position;
                RaycastHit hit;
                Debug.DrawLine(position, cacheTransform.position + -Vector3.up * fallAtGroundDistance, Color.yellow);
                // Example: with a distance of 3, the trigger fires while descending as soon as
                // ground-layer geometry tagged Ground lies within 3 units below, before actual
                // contact.
                bool wasHit = Physics.Raycast(position, -Vector3.up, out hit, fallAtGroundDistance, (int)groundTest.WhatIsGround);

                if (wasHit && hit.collider.CompareTag("Ground") && animator.isActiveAndEnabled)
                {
                    animator.SetTrigger("FallOnGround");
                    OnTriggerProjectionFall();
                    // We don't need to trigger the fall multiple time.
                    needToTriggerFall = false;
                }
            }
        }
    }

    void OnTriggerProjectionFall()
    {
        // The sound is skipped when there is no list or no clip; if a clip is returned, the audio
        // source must be assigned.
        if (impactAudioClips != null)
        {
            AudioClip impactAudioClip = impactAudioClips.GetRandomClip();
            if (impactAudioClip != null)
            {
                impactAudioSource.PlayOneShot(impactAudioClip);
            }
        }
    }
}
