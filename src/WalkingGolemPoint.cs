/*
 * Component holding only a default facing, right or left, set in the Inspector.
 */
using UnityEngine;

public class WalkingGolemPoint : MonoBehaviour
{
    public enum Orientation
    {
        FacingRight,
        FacingLeft
    }

    public Orientation DefaultOrientation;

}
