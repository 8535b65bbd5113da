using UnityEngine;

/// <summary>
/// A trigger zone where the golem may only use one attack (attackName, as a hold or not), e.g. in
/// a tutorial step.
/// </summary>
[RequireComponent(typeof(Collider))]
public class SingleAttackZone : MonoBehaviour
{
    public string attackName;
    public bool hold;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Player.Current.attackControl.SingleAttackZone = this;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player") && Player.Current.attackControl.SingleAttackZone == this)
        {
            Player.Current.attackControl.SingleAttackZone = null;
        }
    }
}
