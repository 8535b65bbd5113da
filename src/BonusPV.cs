/*
 * A health pickup that appears only after enough attempts. Awake hides it when the level data
 * records fewer than MinAttempt attempts. A Player-tagged collider entering its trigger plays
 * sound and particles, adds health, and fires the "end" animation trigger.
 */
using UnityEngine;

public class BonusPV : MonoBehaviour
{
    public int MinAttempt;

    public float healthAmount;

    public Animator animator;
    public AudioSource audioSource;

    public void Awake()
    {
        var levelData = LevelProgressionSceneTraveler.LevelData;
        // Without level data, the pickup stays active whatever the attempt count.
        if (levelData != null)
        {
            if (levelData.Attempts < MinAttempt)
            {
                gameObject.SetActive(false);
            }
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            audioSource.Play();
            Player.Current.health.AddAmount(healthAmount);
            Player.Current.bonusPVparticleSystem.Play();
            Player.Current.bonusPVparticleSystem2.Play();
            animator.SetTrigger("end");
        }
    }
}
