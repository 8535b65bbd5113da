/*
 * Three single-step integrators for a point under constant Physics.gravity. Each takes step h and
 * the current position and velocity, and returns the next state through out parameters. They
 * differ in which velocity moves the position.
 */
using UnityEngine;

public class IntegrationMethods : MonoBehaviour
{
    public static void BackwardEuler(float h, Vector3 currentPosition, Vector3 currentVelocity, out Vector3 newPosition, out Vector3 newVelocity)
    {
        Vector3 acceleration = Physics.gravity;
        newVelocity = currentVelocity + h * acceleration;
        // Position uses the already updated velocity; e.g. from rest with g -9.81 and h 0.1,
        // velocity becomes -0.981 and the point drops 0.0981.
        newPosition = currentPosition + h * newVelocity;
    }

    public static void EulerForward(float h, Vector3 currentPosition, Vector3 currentVelocity, out Vector3 newPosition, out Vector3 newVelocity)
    {
        Vector3 acceleration = Physics.gravity;
        // Position uses the old velocity, so from rest the first step does not move the point.
        newPosition = currentPosition + h * currentVelocity;
        newVelocity = currentVelocity + h * acceleration;
    }

    public static void Heuns(float h, Vector3 currentPosition, Vector3 currentVelocity, out Vector3 newPosition, out Vector3 newVelocity)
    {
        Vector3 acceleration = Physics.gravity;
        Vector3 accelAtX = Physics.gravity;
        Vector3 velAtT = currentVelocity;
        Vector3 velAtNextT = currentVelocity + h*acceleration;
        // Position uses the mean of the start and end velocities. Acceleration is constant, so
        // both acceleration samples are equal and the velocity update matches the Euler one.
        newPosition = currentPosition + h*0.5f*(velAtT + velAtNextT);
        newVelocity = currentVelocity + h * 0.5f * (acceleration + accelAtX);
    }
}
