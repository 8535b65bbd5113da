/*
 * Awake hooks into CharacterUserControl's roll event and sizes the roll impact collider from
 * m_RollImpactSize. On each roll the sound always plays. Each listed effect is instantiated under
 * its parent and activated only if this component is active and enabled, and the spawned copies
 * are not destroyed here.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BurningRoll : MonoBehaviour
{
    [Serializable]
    public struct FxOnBurningRoll
    {
        public GameObject FX;
        public Transform Parent;
    }

    public CharacterUserControl m_CharacterUserControl;
    public BoxCollider m_RollImpactCollider;
    public Vector3 m_RollImpactSize;

    public AudioSource m_BurningRollSound;

    [Header("Visual")]
    public List<FxOnBurningRoll> m_BurningRollFXs;

    public void Awake()
    {
        m_CharacterUserControl.onRoll += OnRoll;
        m_RollImpactCollider.size = m_RollImpactSize;
    }

    private void OnRoll()
    {
        m_BurningRollSound.Play();
        if (isActiveAndEnabled)
        {
            foreach(var fx in m_BurningRollFXs)
            {
                GameObject instanceFX = Instantiate(fx.FX, fx.Parent);
                instanceFX.SetActive(true);
            }
        }
    }
}
