/*
 * Moves a NavMeshAgent through a set number of diagonal steps, each a destination stepsDistance
 * away along a rotation of a sideways vector, tilted toward +z or -z by goingUp. OnStart installs
 * the custom acceleration, picks the first z direction by move mode and, in PingPong, subscribes
 * to a ColliderNotifier; OnEnd restores and unsubscribes. OnUpdate ends a step on arrival, on a
 * masked hit or when no NavMesh lies ahead, then calls SetupNextStep until nbSteps are done.
 */
using BehaviorDesigner.Runtime;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.GolemRage.UnityCharacterController
{
    [TaskCategory("GolemRage/NavMeshAgent")]
    [TaskDescription("ZigZag a navMeshAgent to a direction")]
    public class ZigZagMove : NavMeshMovement2D, ColliderNotifier.ICollisionListener, ColliderNotifier.ITriggerListener
    {
        public enum EMoveMode { PingPong, Random, FollowTarget }
        public enum EFirstStepMode { AlwaysUp, AlwaysDown, TargetDirection }

        [Tooltip("which move mode ?")]
        public EMoveMode moveMode;

        /// <summary>
        /// Read as an int and cast to EFirstStepMode in OnStart, so 0 is AlwaysUp, 1 AlwaysDown and
        /// 2 TargetDirection; only PingPong mode reads it.
        /// </summary>
        [Tooltip("First step mode")]
        public SharedInt firstStepMode;

        [Tooltip("Acceleration")]
        public SharedFloat acceleration = 10f;

        [Tooltip("First ZigZag angle")]
        public SharedFloat firstAngle = 45f;

        [Tooltip("ZigZag angles going left")]
        public SharedFloat anglesLeftDirection = 30f;
        
        [Tooltip("ZigZag angles going right")]
        public SharedFloat anglesRightDirection = 30f;

        [Tooltip("StepsDistance")]
        public SharedFloat stepsDistance = 5f;

        /// <summary>
        /// Compared as a float against the step count, so 5 gives five steps, 2.5 gives three and 0
        /// succeeds on the first update without moving.
        /// </summary>
        [Tooltip("NbSteps")]
        public SharedFloat nbSteps = 5f;

        [Tooltip("Target")]
        public SharedGameObject target;

        [Tooltip("Keep previous move Velocity ?")]
        public SharedBool resetVelocityBetweenSteps = false;

        [Tooltip("Reset velocity when going in the same direction ?")]
        public SharedBool keepVelocityForSameDirection = false;

        [Tooltip("ColliderNotifier")]
        public ColliderNotifier colliderNotifier;

        [Tooltip("LayerMask")]
        public LayerMask collisionMask;

        private EFirstStepMode firstStepModeEnum;
        private bool moving;
        private int currentStep;
        private Transform navMeshTransform;
        /// <summary>
        /// True when the next step heads toward positive z.
        /// </summary>
        private bool goingUp;
        private bool hasCollided;
        /// <summary>
        /// Sideways vector, negated when facingRight is false, captured only on the first start;
        /// every step direction is a rotation of it.
        /// </summary>
        private Vector3 startRight;
        private float oldAcceleration;
        private bool prevGoingUpValue;

        /// <summary>
        /// Name of the last object that flipped direction; another hit from the same name is
        /// ignored until OnStart clears it.
        /// </summary>
        private string lastCollisionName = string.Empty;

        public bool IsFirstStep { get { return currentStep == 0; } }
        /// <summary>
        /// True once nbSteps steps have been walked; with nbSteps at 1 the first step is the last.
        /// </summary>
        public bool IsLastStep { get { return currentStep >= nbSteps.Value; } }

        public override void OnStart()
        {
            base.OnStart();

            firstStepModeEnum = (EFirstStepMode)firstStepMode.Value;
            oldAcceleration = navMeshAgent.acceleration;
            navMeshAgent.acceleration = acceleration.Value;
            currentStep = 0;
            lastCollisionName = string.Empty;

            // navMeshTransform is only assigned here, so startRight keeps the side seen on the
            // first run even if the agent turns later.
            if (navMeshTransform == null)
            {
                navMeshTransform = navMeshAgent.transform;
                startRight = facingRight.Value
                    ? navMeshTransform.right
                    : -navMeshTransform.right;
            }

            // Only the modes that read the target's side need it set; Random mode does not.
            Transform t = target.Value != null ? target.Value.gameObject.transform : null;
            switch (moveMode)
            {
                case EMoveMode.Random:
                    goingUp = UnityEngine.Random.value > 0.5f;
                    break;
                case EMoveMode.PingPong:
                    switch (firstStepModeEnum)
                    {
                        case EFirstStepMode.AlwaysDown: goingUp = false; break;
                        case EFirstStepMode.AlwaysUp: goingUp = true; break;
                        // Example: target z 4 and agent z 1 give 3 > 0, so the first step goes up.
                        case EFirstStepMode.TargetDirection: goingUp = t.position.z - navMeshTransform.position.z > 0f; break;
                    }
                    break;
                case EMoveMode.FollowTarget:
                    goingUp = t.position.z - navMeshTransform.position.z > 0f;
                    break;
            }

            // OnEnd unregisters under the same test, so moveMode must stay unchanged while the
            // task runs.
            if (moveMode == EMoveMode.PingPong)
            {
                colliderNotifier.RegisterCollisionListener(this);
                colliderNotifier.RegisterTriggerListener(this);
            }
        }

        public override void OnCollisionEnter(Collision collision)
        {
            // A masked hit from a new object reverses the z direction, marks the step as ended and
            // calls OnUpdate at once, so the next step starts without waiting for the tree's tick;
            // triggers are handled the same way below.
            if (collisionMask.IsInMask(collision.collider.gameObject.layer) && lastCollisionName != collision.collider.gameObject.name)
            {
                goingUp = !goingUp;
                hasCollided = true;
                lastCollisionName = collision.collider.gameObject.name;

                OnUpdate();
            }
        }

        public override void OnCollisionExit(Collision collision)
        {
        }

        public override void OnTriggerEnter(Collider collider)
        {
            if (collisionMask.IsInMask(collider.gameObject.layer) && lastCollisionName != collider.gameObject.name)
            {
                goingUp = !goingUp;
                hasCollided = true;
                lastCollisionName = collider.gameObject.name;

                OnUpdate();
            }
        }

        public override void OnTriggerExit(Collider collider)
        {
        }

        public override TaskStatus OnUpdate()
        {
            if (navMeshAgent == null)
            {
                Debug.LogWarning("NavMeshAgent is null");
                return TaskStatus.Failure;
            }
            
            // With the agent disabled the task stays Running and makes no progress.
            if (navMeshAgent.enabled)
            {
                bool collision = false;
                if (moveMode == EMoveMode.PingPong)
                {
                    NavMeshHit hit;
                    // Probes a point just past the stopping distance along z in the current
                    // direction: with stoppingDistance 0.5 it samples 0.52 ahead within a 0.01
                    // radius, and no NavMesh there counts as a wall that flips the direction and
                    // ends the step.
                    Vector3 leftOrRightPosition = navMeshTransform.position;
                    float distance = navMeshAgent.stoppingDistance + 0.02f;
                    leftOrRightPosition.z += goingUp ? distance : -distance;
                    if (!NavMesh.SamplePosition(leftOrRightPosition, out hit, 0.01f, NavMesh.AllAreas))
                    {
                    	collision = true;
                    	goingUp = !goingUp;
                    }
                }
                
                if (moving)
                {
                    if (hasCollided || collision || HasArrived())
                    {
                        moving = false;
                        hasCollided = false;
                    }
                }

                if (!moving)
                {
                    // Completion is only checked between steps, so the last step finishes before
                    // the task succeeds.
                    if (IsLastStep)
                    {
                        return TaskStatus.Success;
                    }
                    else
                    {
                        SetupNextStep();
                    }
                }
            }

            return TaskStatus.Running;
        }

        private void SetupNextStep()
        {
            // Velocity is zeroed only when resetVelocityBetweenSteps is set and either
            // keepVelocityForSameDirection is off or the direction differs from the previous
            // step's.
            if (resetVelocityBetweenSteps.Value)
            	if (!keepVelocityForSameDirection.Value || (goingUp != prevGoingUpValue))
                    navMeshAgent.velocity = Vector3.zero;
                    
            prevGoingUpValue = goingUp;
            
            // Example with facingRight, startRight (1,0,0), firstAngle 45 and stepsDistance 5: the
            // angle is -90-45 = -135 and d ≈ (-0.71, 0, 0.71), so the destination is position +
            // (-3.54, 0, 3.54); going down negates the angle to 135, giving d ≈ (-0.71, 0, -0.71).
            float baseAngle = facingRight.Value ? -90f : 90f;
            float angle = baseAngle;

            if (IsFirstStep)
            {
                angle -= firstAngle.Value;
            }
            else
            {
                // Later steps choose the right or left angle by facingRight alone, not by goingUp.
                angle -= facingRight.Value
                    ? anglesRightDirection.Value
                    : anglesLeftDirection.Value;
            }

            if (!goingUp)
                angle = -angle;
            
            Vector3 d = Quaternion.AngleAxis(angle, Vector3.up) * startRight;
            Vector3 destination = navMeshTransform.position + d * stepsDistance.Value;

            navMeshAgent.SetDestination(destination);

            // Flipping here makes Random and FollowTarget zigzag on every step; PingPong keeps its
            // direction until a hit or a missing NavMesh flips it.
            if (moveMode != EMoveMode.PingPong)
            {
                goingUp = !goingUp;
            }
            moving = true;
            // Counted after the destination is set, so IsFirstStep is false from the second step
            // on.
            currentStep++;
        }

        public override void OnEnd()
        {
            base.OnEnd();
            navMeshAgent.acceleration = oldAcceleration;

            if (moveMode == EMoveMode.PingPong)
            {
                colliderNotifier.UnregisterCollisionListener(this);
                colliderNotifier.UnregisterTriggerListener(this);
            }
        }
    }
}  
