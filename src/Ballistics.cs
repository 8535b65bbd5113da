/*
 * Aims a gun at a randomly jittered point near a target and moves a projectile along a precomputed
 * arc to it. Init stores the projectile and target, picks the jittered point, and tilts the gun to
 * the higher launch angle for a fixed launch speed. It then builds the path with forward Euler
 * steps of one physics tick, storing the points and drawing them in a LineRenderer. FixedUpdate
 * places the projectile on that path according to elapsed time over timeDelta seconds.
 */
using UnityEngine;
public class Ballistics : MonoBehaviour
{
    public Transform targetObj;
    public Transform gunObj;
    public float timeToHitTarget;
    /// <summary>
    /// Used as the launch speed, both for the angle and for the path's starting velocity.
    /// </summary>
    public float trajectoryHeight = 10;
    /// <summary>
    /// Half-widths of the random jitter in x and z around the target position.
    /// </summary>
    public Vector2 deltaImpact = new Vector2(2f, 2f);
	
    private Vector3 originEuler;
    private Vector3 deltaPosition;
    private GameObject projectile;
    private Transform pTransform;
    private float shotTime = -1;
    private float timeDelta;
    private Vector3[] trajectory;
    private int trajectoryIndex;
    /// <summary>
    /// Integration step size, equal to one physics tick; static, so every instance shares it.
    /// </summary>
    private static float h;
	
    LineRenderer lineRenderer;

    void Awake()
    {	
        h = Time.fixedDeltaTime * 1;
        lineRenderer = GetComponent<LineRenderer>();
        if (lineRenderer == null)
        {
            lineRenderer = gameObject.AddComponent<LineRenderer>();
        }
        lineRenderer.SetWidth(0.1f, 0.1f);
        lineRenderer.SetColors(Color.red, Color.green);
        lineRenderer.material = new Material(Shader.Find("Particles/Additive"));

        originEuler = gunObj.rotation.eulerAngles;
    }

    public void Init(GameObject p, Transform t, float td)
    {
        projectile = p;
        pTransform = projectile.transform;
        targetObj = t;
        // The gun aims at this jittered point, not the target itself, and the flight time is
        // measured against it.
        deltaPosition = ImpactApprox(targetObj.position);
        timeDelta = td;
        // RotateGun must run before DrawTrajectoryPath, because the path starts along the gun's
        // forward direction.
        RotateGun();
        DrawTrajectoryPath();
        // shotTime marks the start of playback and is set only after the path is built.
        shotTime = Time.time;
        trajectoryIndex = 0;
    }

    Vector3 ImpactApprox(Vector3 pos)
    {
        pos.x = pos.x + Random.Range(-deltaImpact.x, deltaImpact.x);
        pos.z = pos.z + Random.Range(-deltaImpact.y, deltaImpact.y);
        return pos;
    }

    void FixedUpdate()
    {
        if(trajectory!=null && trajectoryIndex< trajectory.Length)
        {
            // The divisor reduces to timeDelta, so time is the elapsed fraction of the flight;
            // e.g. 0.5 s into a 2 s flight gives 0.25.
            float time = (Time.time-shotTime)/(shotTime+timeDelta-shotTime);
            float positionPercentage = trajectory.Length*time;
            Debug.Log("positionPercentage:"+positionPercentage);
            // Example: 100 points at fraction 0.255 gives 25.5, so index 25, placed halfway toward
            // point 26.
            trajectoryIndex = Mathf.FloorToInt(positionPercentage);
            trajectoryIndex = Mathf.Clamp(trajectoryIndex, 0, trajectory.Length-1);
            var trajectoryPosition = trajectory[trajectoryIndex];
            // Near the end, interpolation is skipped. Once the fraction passes 1, the index clamps
            // to the last point and the projectile is held there.
            if(trajectoryIndex<trajectory.Length-2)
            {
                float t = positionPercentage-trajectoryIndex;
                trajectoryPosition = Vector3.Lerp(trajectoryPosition, trajectory[trajectoryIndex+1], t);
            }
			
            pTransform.position = trajectoryPosition;
        }
    }

    void RotateGun()
    {		
        // Both values are overwritten through the out parameters.
        float? angle = 0, angle2 = 0;
        CalculateAngleToHitTarget(out angle, out angle2);
        // With no real solution, the gun keeps its current rotation and the path is drawn from it.
        if (angle != null)
        {
            float launchAngle = angle.Value;
            // LookAt sets the yaw toward the impact point. The pitch is then replaced by 360 minus
            // the launch angle, because a negative x Euler rotation tilts the forward axis upward
            // in Unity.
            gunObj.LookAt(deltaPosition);
            originEuler = gunObj.rotation.eulerAngles;
            // Only theta1, the higher of the two angles, is used.
            gunObj.eulerAngles = new Vector3(360-launchAngle, originEuler.y, originEuler.z);
        }
    }

    void CalculateAngleToHitTarget(out float? theta1, out float? theta2)
    {
        float v = trajectoryHeight;
        Vector3 targetDir = deltaPosition - gunObj.position;
        float y = targetDir.y;
        targetDir.y = 0f;
        float x = targetDir.magnitude;
        // The path integration uses Physics.gravity, so angle and path agree only while gravity is
        // 9.81 straight down.
        float gravity = 9.81f; 
        float vSqr = v * v;
        // Projectile angle formula for speed v, horizontal distance x and height difference y:
        // tan(theta) = (v^2 ± sqrt(v^4 - g(g x^2 + 2 y v^2))) / (g x). A negative radicand means v
        // cannot reach the point.
        float underTheSqrRoot = (vSqr * vSqr) - gravity * (gravity * x * x + 2 * y * vSqr);
        if (underTheSqrRoot >= 0f)
        {
            float root = Mathf.Sqrt(underTheSqrRoot);
            float highAngle = vSqr + root;
            float lowAngle = vSqr - root;
            float d = gravity * x;
            // Example: v 10, x 5, y 0 gives radicand 7594.1 and root 87.14. That yields
            // atan(187.14 / 49.05) ≈ 75.3 degrees for the high arc and ≈ 14.7 degrees for the low
            // one.
            theta1 = Mathf.Atan2(highAngle, d) * Mathf.Rad2Deg;
            theta2 = Mathf.Atan2(lowAngle, d) * Mathf.Rad2Deg;
        }
        else
        {
            theta1 = null;
            theta2 = null;
        }
    }

    void DrawTrajectoryPath()
    {			
        timeToHitTarget = CalculateTimeToHitTarget();
        // Point count is flight time over step size; e.g. 2 s at 0.02 s gives 100 points.
        int steps =  Mathf.RoundToInt(timeToHitTarget/h);
        trajectory = new Vector3[steps];
        lineRenderer.SetVertexCount(steps);
        // Starts from the same state as CalculateTimeToHitTarget, so the stored path follows the
        // same steps that were timed.
        Vector3 velocity = gunObj.transform.forward * trajectoryHeight;
        Vector3 position = gunObj.transform.position ;
        Vector3 newPos = Vector3.zero;
        Vector3 newVel = Vector3.zero;
        for (int i = 0; i < steps; i++)
        {
            lineRenderer.SetPosition(i, position);
            trajectory[i] = position;
            CurrentIntegrationMethod(h, position, velocity, out newPos, out newVel);
            position = newPos;
            velocity = newVel;
        }
    }

    public float CalculateTimeToHitTarget()
    {
        Vector3 velocity = gunObj.transform.forward * trajectoryHeight;
        Vector3 position = gunObj.transform.position ;
        Vector3 newPos = Vector3.zero;
        Vector3 newVel = Vector3.zero;
        float time = 0f;
        // The simulation gives up after 30 simulated seconds if the projectile never drops below
        // the impact height while descending.
        while (time < 30f)
        {
            CurrentIntegrationMethod(h, position, velocity, out newPos, out newVel);
            // Only a descending step that ends below the impact height counts, so a raised impact
            // point is reached on the way down.
            if (newPos.y < position.y)
            {
                if (newPos.y < deltaPosition.y)
                {
                    // Two extra steps are added on a hit, so the stored path runs slightly past
                    // the impact height.
                    time += h*2;
                    break;
                }
            }
            position = newPos;
            velocity = newVel;
            time += h;					
        }
        return time;
    }

    /// <summary>
    /// Single switch point for the integrator shared by path building and timing.
    /// </summary>
    public static void CurrentIntegrationMethod(float h, Vector3 currentPosition, Vector3 currentVelocity, out Vector3 newPosition, out Vector3 newVelocity)
    {
        IntegrationMethods.EulerForward(h, currentPosition, currentVelocity, out newPosition, out newVelocity);
    }
}
