/*
 * Drives a runner-style character. Horizontal input is the constant constantInput.x times
 * MoveSpeedFactor, while vertical movement comes from how far the vertical axis moved between
 * physics steps, converted into a timed burst. FixedUpdate builds the direction, reports it
 * through onDirectionUpdated, applies the sprint and combo multipliers and toggles the sprint
 * animator flag and effect. It then either only updates the flip while frozen or moves the
 * character and handles a roll. The roll button is latched in Update and consumed in FixedUpdate,
 * and TryRoll starts a coroutine that raises onRollAvailable once the cooldown ends.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityStandardAssets.CrossPlatformInput;

[Serializable]
public class CharacterDirectionEvent : UnityEvent<Vector3, Transform> { }

public class CharacterUserControl : MonoBehaviour
{
    public const string SENSIBILITY_KEY = "Sensibility";

    public event Action onRollAvailable;
    public event Action onRoll;

    [SerializeField] private Rigidbody m_Rigidbody;
    [SerializeField] private Animator m_Animator;
    [SerializeField] private ControllableCharacter m_Character;
    [SerializeField] private Vector3 currentDirection;

    [Header("Runner config")]
    public Vector2 constantInput = new Vector2(1,0);

    public float minXInputValue = 0.2f;

    [Header("Sprint")]
    [SerializeField] private float sprintDelay;
    [SerializeField, Range(100.0f, 800.0f)] private float sprintPercentage;
    [SerializeField] private GameObject sprintFX;
    [SerializeField] private float sprintFXLifetime = 1.0f;

    [Header("Roll")]
    public float rollForce = 100.0f;
    [SerializeField, Tooltip("What minimum delay between 2 rolls?")]
    private float rollMinDelay = 1.0f;

    public bool canRoll = true;
    /// <summary>
    /// Start values of -10 let the first roll happen at once and mark that no movement is in
    /// progress for the sprint timer.
    /// </summary>
    private float lastRoll = -10;

    private float lastMoveStart = -10;

    [Header("Combo Speed Bonus")]
    [SerializeField, Range(0.0f, 1.0f)]
    private float m_MaxComboSpeedBonus;

    private bool isFrozen;

    private bool m_Jump;

    public bool m_Roll;
    public BurningRoll m_BurningRoll;

    /// <summary>
    /// Example: rollMinDelay 1.0 with RollReloadTimeFactor 0.5 gives a 0.5 s cooldown.
    /// </summary>
    public float RollDelay { get { return rollMinDelay * m_RollReloadTimeFactor; } }

    public CharacterDirectionEvent onDirectionUpdated = new CharacterDirectionEvent();

    public float hAxisMultiplier = 3.0f;
    public float changeDirectionThreshold = 0.2f;
    
    [Header("Joystick")]
    public bool useKeyboardInEditor;

    public Vector2 m_MinMaxPhysicalHeight;
    public Vector2 m_MinMaxVSpeed;

    [Header("Mobile Config")]
    public float timePerUnitY = 1.5f;

    [Header("Obsolete (for manual sensibility settings)")]
    [SerializeField] private float m_MinSensibilityFactor = 0.5f;
    [SerializeField] private float m_MaxSensibilityFactor = 1.5f;

    private bool m_SprintEnabled;
    private bool m_WasSprinting;

    private Transform m_Transform;

    private bool oldJoystickPressed;
    private float oldInputY;

    private float timeToMove = -1;
    private float moveDirectionY = -1;
    private float moveSpeedFactor = 1.0f;
    private float m_VSpeed;

    private float m_RollReloadTimeFactor = 1.0f;

    public bool IsFrozen
    {
        get { return isFrozen; }
        set
        {
            // Both freezing and unfreezing restart the sprint delay from now.
            isFrozen = value;
            lastMoveStart = Time.time;
        }
    }

    public ControllableCharacter ControllableCharacter
    {
        get { return m_Character; }
    }

    public float MoveSpeedFactor
    {
        get { return moveSpeedFactor; }
        set { moveSpeedFactor = value; }
    }

    public float RollReloadTimeFactor
    {
        get { return m_RollReloadTimeFactor; }
        set
        {
            m_RollReloadTimeFactor = value;
        }
    }

    private void Awake()
    {
        m_Transform = transform;
        m_SprintEnabled = sprintPercentage > 100.0f;
        m_WasSprinting = m_SprintEnabled;

        SetupVSpeed();

        if (sprintFX != null)
        {
            sprintFX.SetActive(false);
        }
    }

    /// <summary>
    /// Interpolates the vertical speed across m_MinMaxVSpeed by where the clamped device height
    /// falls in m_MinMaxPhysicalHeight, then scales it by the stored sensibility. Example: heights
    /// 3 to 6 and a reading of 4.5 give 0.5; speeds 2 to 4 then give 3; the default preference 1.0
    /// with factors 0.5 to 1.5 gives 1.5, so m_VSpeed is 4.5.
    /// </summary>
    void SetupVSpeed()
    {
        float miAuPoucet = DeviceUtil.GetHeightInInches();
        miAuPoucet = Mathf.Clamp(miAuPoucet, m_MinMaxPhysicalHeight.x, m_MinMaxPhysicalHeight.y);

        float minMaxPercent = (miAuPoucet - m_MinMaxPhysicalHeight.x) / (m_MinMaxPhysicalHeight.y - m_MinMaxPhysicalHeight.x);
        m_VSpeed = m_MinMaxVSpeed.x + (m_MinMaxVSpeed.y - m_MinMaxVSpeed.x) * minMaxPercent;
        m_VSpeed *= GetSensibilityFactor(PlayerPrefs.GetFloat(SENSIBILITY_KEY, 1.0f));
    }

    float GetSensibilityFactor(float aMinMaxPercent)
    {
        return (m_MaxSensibilityFactor - m_MinSensibilityFactor) * aMinMaxPercent + m_MinSensibilityFactor;
    }

    private void Update()
    {
        // The press stays latched until FixedUpdate consumes it, so a press between physics steps
        // is not lost.
        if (!m_Roll)
            m_Roll = CrossPlatformInputManager.GetButtonDown("Roll");
    }

    public static void ResetAxes()
    {
        CrossPlatformInputManager.SetAxis("Horizontal", 0);
        CrossPlatformInputManager.SetAxis("Vertical", 0);
    }

    public void DisableSprint()
    {
        // A negative start makes the next non-zero direction restart the sprint delay.
        lastMoveStart = -1.0f;
    }

    /// <summary>
    /// Input becomes movement time, not position; only changes of v between calls count.
    /// </summary>
    float GetAdjustedYValue(float v)
    {
        float inputY = GetAxisValue("Vertical");
        // A raw vertical axis of zero after a non-zero previous value is treated as a release, and
        // its delta is ignored.
        var comingFromJoystickReleased = oldInputY != 0 && inputY == 0;
        float inputYDeclareInterval = 0;

        // On a fresh press the baseline jumps to the current value, so the press position itself
        // causes no movement.
        if (!oldJoystickPressed && PlayerMovementGesture.Pressed)
        {
            timeToMove = 0;
            oldInputY = v;
        }

        // Calcul de l'intervalle
        inputYDeclareInterval = v - oldInputY;
        oldInputY = v;

        // Mise à jour du joystick pressé
        oldJoystickPressed = PlayerMovementGesture.Pressed;

        // Dans quel direction veut on bouger quand on a changé l'input de direction
        // Dans le cas où on relache le joystick, on ignore ça
        if (inputYDeclareInterval != 0 && !comingFromJoystickReleased)
        {
            // Directions are always +1 or -1, and moveDirectionY starts at -1, so under the
            // default 0.2 threshold any reversal clears the timer and movement builds from the
            // next deltas. Continuing the same way adds time: with timePerUnitY 1.5, a delta of
            // 0.2 adds 0.3 s.
            var newMoveDirection = 1.0f * Mathf.Sign(inputYDeclareInterval);
            // Si on a changé de direction
            if (newMoveDirection != moveDirectionY && Mathf.Abs(newMoveDirection - moveDirectionY) > changeDirectionThreshold)
            {
                // On reset le timer
                timeToMove = 0;

            }
            else
            {
                timeToMove += timePerUnitY * Mathf.Abs(inputYDeclareInterval);
            }

            moveDirectionY = 1.0f * Mathf.Sign(inputYDeclareInterval);
        }

        // Si on a un temps imparti pour le mouvement
        v = 0;

        // Drains the timer by unscaled frame time and moves by the slice actually used. Example:
        // with 0.3 s left and a 0.02 s step, v = direction * m_VSpeed * 0.02, and the last step
        // uses only the remainder.
        if (timeToMove > 0)
        {
            var oldTimeToMove = timeToMove;
            timeToMove = Mathf.Max(timeToMove - Time.unscaledDeltaTime, 0);
            var realTimeToMove = oldTimeToMove - timeToMove;

            v = moveDirectionY * m_VSpeed * realTimeToMove;

            v *= moveSpeedFactor;
        }
        else
        {
            v = 0;
        }

        return v;
    }

    public static float GetAxisValue(string aName)
    {
        // Unregistered axes read as zero.
        return CrossPlatformInputManager.AxisExists(aName) ? CrossPlatformInputManager.GetAxisRaw(aName) : 0;
    }

    private void FixedUpdate()
    {
        float h = constantInput.x;
        float v = GetAxisValue("Vertical");

        // constantInput.y is added to the axis before clamping to -1..1.
        v = Mathf.Clamp(v + constantInput.y, -1.0f, 1.0f);

        h *= moveSpeedFactor;
        // In cinematic mode the clamped axis is used directly, without the timed conversion.
        if (!CameraManager.instance.IsCinematicMode)
        {
            v = GetAdjustedYValue(v);
        }

        currentDirection = new Vector3(h, 0, v);

        onDirectionUpdated.Invoke(currentDirection, m_Transform);

        // Sprint needs continuous movement for sprintDelay seconds; a sprintPercentage of 150 then
        // scales the direction by 1.5.
        if (lastMoveStart >= 0 && Time.time > lastMoveStart + sprintDelay)
        {
            currentDirection *= sprintPercentage / 100.0f;
            m_SprintEnabled = true;
        }
        else
            m_SprintEnabled = false;

        // Example: m_MaxComboSpeedBonus 0.3 at half combo gives a factor of 1.15.
        currentDirection *= (1 + m_MaxComboSpeedBonus * Player.Current.comboPointsSystem.ComboPerc);

        if (m_WasSprinting != m_SprintEnabled)
        {
            m_Animator.SetBool("IsSprinting", m_SprintEnabled);

            // The effect turns on at once but off only after sprintFXLifetime, and SprintFXOff
            // skips the change if sprinting resumed meanwhile.
            if (sprintFX != null)
            {
                if(m_SprintEnabled)
                    sprintFX.SetActive(m_SprintEnabled);
                else
                    Invoke("SprintFXOff", sprintFXLifetime);
            }
        }

        // The early return also skips clearing m_Roll, so a roll pressed while frozen fires after
        // unfreezing.
        if (IsFrozen)
        {
            // On garde le flip...
            m_Character.UpdateFlip(currentDirection.x);
            return;
        }

        // Starts the sprint clock on the first moving step, and marks idle with -10 once the
        // direction is zero.
        if (currentDirection != Vector3.zero && lastMoveStart < 0.0f)
            lastMoveStart = Time.time;

        if (currentDirection == Vector3.zero)
            lastMoveStart = -10.0f;

        // pass all parameters to the character control script
        m_Character.Move(currentDirection, m_Jump);
        m_Jump = false;

        if (m_Roll)
        {
            TryRoll();
        }
        m_Roll = false;

        m_WasSprinting = m_SprintEnabled;
    }

    public void TryRoll()
    {
        if (canRoll && Time.time > lastRoll+RollDelay)
        {
            lastRoll = Time.time;
            m_Animator.SetTrigger("Roll");
            ApplyInertia(rollForce);
            StartCoroutine(Roll());

            if (onRoll != null)
                onRoll();
        }
    }

    void SprintFXOff()
    {
        if(!m_SprintEnabled)
            sprintFX.SetActive(m_SprintEnabled);
    }

    /// <summary>
    /// Waits on the same condition TryRoll checks, so onRollAvailable fires when the next roll
    /// would be accepted, using RollDelay as it stands at that time.
    /// </summary>
    private IEnumerator Roll()
    {
        yield return new WaitUntil(() => Time.time > lastRoll + RollDelay);
        if (onRollAvailable != null)
            onRollAvailable();
    }

    /// <summary>
    /// Pushes along the normalized current direction, or along the facing when there is none.
    /// Multiplying by mass makes the resulting acceleration independent of the body's mass.
    /// </summary>
    public void ApplyInertia(float inertiaForce)
    {
        if (inertiaForce > 0)
        {
            Vector3 characterDirection = m_Character.IsFacingRight ? Vector3.right : Vector3.left;
            // Directions
            if (currentDirection != Vector3.zero)
            {
                characterDirection = Vector3.Normalize(currentDirection);
            }
            m_Rigidbody.AddForce(characterDirection * inertiaForce * m_Rigidbody.mass);
        }
    }
}
