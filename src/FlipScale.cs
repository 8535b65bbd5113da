using UnityEngine;

/// <summary>
/// The golem's flip: mirrors this object by negating its x scale, children and attacks included
/// (Attack reads the sign of lossyScale.x as its forward).
/// </summary>
public class FlipScale : FlipAbstract
{
    public override void FlipX()
    {
        Vector3 scale = transform.localScale;
        scale.x = -scale.x;
        transform.localScale = scale;
    }
}
