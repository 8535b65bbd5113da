/*
 * Reads the "IsStunned" bool from the Animator held by the Player component on the shared player
 * object, and succeeds while it is true.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("GolemRage")]
    [TaskDescription("Check if Golem is stunned")]
    public class IsPlayerStunned : Conditional
    {
        [Tooltip("Target that should be in collider")]
        public SharedGameObject playerGameObject;

        private GameObject prevPlayerObject;
        private Animator playerAnimator;

        public override void OnStart()
        {
            var currentPlayer = playerGameObject.Value;
            // The Player component and its Animator are fetched again only when the shared object
            // differs from the one seen on the previous start, so swapping the player refreshes
            // the cached Animator.
            if (prevPlayerObject != currentPlayer)
            {
                prevPlayerObject = currentPlayer;
                Player player = currentPlayer.GetComponent<Player>();
                playerAnimator = player.m_Animator;
            }
        }

        public override TaskStatus OnUpdate()
        {
            bool playerStunned = playerAnimator.GetBool("IsStunned");

            return playerStunned ? TaskStatus.Success : TaskStatus.Failure;
        }

        public override void OnReset()
        {
        }
    }
}
