/*
 * Holds world points forming a polyline, draws it as gizmos when selected, and walks a
 * WalkingGolem's image along it. Move converts each segment's ends to screen points and moves the
 * image's anchored position toward each end at the golem's speed, one segment after another. From
 * the second segment on, it flips the image toward the direction of travel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WalkingGolemPath : MonoBehaviour
{
    public enum Orientation
    {
        FacingRight,
        FacingLeft
    }

    public List<Vector3> positions;

    public Orientation startOrientation;
    public Orientation endOrientation;

    void OnDrawGizmosSelected()
    {
        // With fewer than two points, nothing is drawn.
        for (int i = 0; i < positions.Count - 1; i++)
        {
            var p1 = positions[i];
            var p2 = positions[i + 1];

            Gizmos.DrawLine(p1, p2);
        }
    }

    public void MoveGolem(WalkingGolem golem)
    {
        StartCoroutine(Move(golem));
    }

    IEnumerator Move(WalkingGolem golem)
    {
        Vector2 lastEnd = Vector2.zero; 
        
        // With fewer than two points, the golem does not move.
        for (int i = 0 ; i < positions.Count-1 ; ++i)
        {
            var start = RectTransformUtility.WorldToScreenPoint(null, positions[i]);
            var end = RectTransformUtility.WorldToScreenPoint(null, positions[i+1]);

            // The first segment keeps the facing set by the caller. Later segments compare the
            // previous end with this end, and equal x keeps the current facing.
            if (i != 0)
            {
                if (lastEnd.x < end.x)
                {
                    golem.walkingGolem.rectTransform.localScale = Vector3.one;
                }
                if (lastEnd.x > end.x)
                {
                    golem.walkingGolem.rectTransform.localScale = new Vector3(-1,1,1);
                }
            }

            lastEnd = end;

            // MoveTowards lands exactly on the target once it is within one step, which ends the
            // segment. Scaled frame time is used, so the walk halts at time scale 0.
            while (golem.walkingGolem.rectTransform.anchoredPosition != end)
            {
                golem.walkingGolem.rectTransform.anchoredPosition = Vector2.MoveTowards(
                golem.walkingGolem.rectTransform.anchoredPosition, end,
                        golem.speed * Time.deltaTime);
                yield return null;
            }
        }
    }
}
