/*
 * Turns the assigned target object on when this component wakes.
 */
using UnityEngine;

public class ActiveTargetOnAwake : MonoBehaviour
{
    public GameObject target;

    public void Awake()
    {
        target.SetActive(true);
    }
}
