/*
 * Moves objects along a quadratic Bézier curve over successive frames, with a helper that builds
 * the middle control point. The coroutine reads target and speed from a BezierConfig. It advances
 * the curve parameter by frame time, scaled so the move lasts distance / speed seconds. It can
 * optionally turn the object about z on the way, and invokes a callback at the end.
 */
using System.Collections;
using UnityEngine;

public static class BezierUtils {

    public static Vector3 GetCenterControlPoint(Vector3 originPosition, Vector3 targetPosition, float heightToDistanceRatio)
    {
        var distanceVector = targetPosition - originPosition;
        var distance = distanceVector.magnitude;
        // The point sits at the x and z midpoint of origin and target, raised above the target's y
        // by distance times the ratio; e.g. (0,0,0) to (4,0,0) with ratio 0.5 gives (2,2,0).
        return new Vector3(targetPosition.x - (distanceVector.x / 2), targetPosition.y + (distance * heightToDistanceRatio), targetPosition.z - (distanceVector.z / 2));
    }

    public static IEnumerator MoveCurved(GameObject obj, BezierConfig bezierConfig, Vector3 controlPoint, System.Action<GameObject, BezierConfig> OnMoveFinished = null)
    {
        // The GameObject overload passes the object itself to the callback.
        yield return MoveCurved(obj, obj.transform, bezierConfig, controlPoint, OnMoveFinished);
    }

    public static IEnumerator MoveCurved<T>(T obj, Transform objTransform, BezierConfig bezierConfig, Vector3 controlPoint, System.Action<T, BezierConfig> OnMoveFinished = null)
    {
        var originPosition = objTransform.position;
        var targetPosition = bezierConfig.targetPosition;

        var distanceVector = targetPosition - originPosition;
        var distance = distanceVector.magnitude;
        // A zero speed falls back to 1 unit per second.
        float speed = (bezierConfig.speed != 0f) ? bezierConfig.speed : 1;
        var duration = distance / speed;
        // Example: distance 10 at speed 5 lasts 2 s, so the parameter grows by half of each
        // frame's time. Coinciding origin and target make this infinite, and the loop ends after
        // its first frame.
        float deltaTimeRatio = 1 / duration;
        Vector3 eullerAngles = objTransform.eulerAngles;
        float bezierTime = 0;
        

        // The loop stops once the parameter passes 1, with no separate final placement. The last
        // position written is the one for the last parameter at or below 1.
        while(bezierTime <= 1f)
        {
            //Quadratic Curve formula
            var bb = bezierTime * bezierTime;
            var omb = 1f - bezierTime;
            var ombomb = omb * omb;
            var ombb2 = omb * bezierTime * 2f;
            var x = ombomb * originPosition.x + ombb2 * controlPoint.x + bb * targetPosition.x;
            var y = ombomb * originPosition.y + ombb2 * controlPoint.y + bb * targetPosition.y;
            var z = ombomb * originPosition.z + ombb2 * controlPoint.z + bb * targetPosition.z;
            objTransform.position = new Vector3(x, y, z);

            if (bezierConfig.enableRotationEffect)
            {
                // Only z is interpolated; x and y keep the Euler angles read at the start.
                objTransform.rotation = Quaternion.Euler(eullerAngles.x, eullerAngles.y, Mathf.LerpAngle(bezierConfig.startAngleZ, bezierConfig.endAngleZ, bezierTime));
            }

            // Uses scaled Time.deltaTime, so the move halts while time scale is 0.
            bezierTime += Time.deltaTime * deltaTimeRatio;
            yield return null;
        }

        if (OnMoveFinished != null)
        {
            OnMoveFinished.Invoke(obj, bezierConfig);
        }
    }
}
