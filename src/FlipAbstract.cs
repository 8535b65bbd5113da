using UnityEngine;

/// <summary>
/// Mirrors a character's look when it turns around (see ControllableCharacter.UpdateFlip).
/// </summary>
public abstract class FlipAbstract : MonoBehaviour
{
    public abstract void FlipX();
}
