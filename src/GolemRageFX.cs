/*
 * Plays the particles each time rage reaches a new multiple of ragePerItem above the previous
 * count.
 */
using UnityEngine;

public class GolemRageFX : MonoBehaviour {

	public RageHolder rageHolder;
	public ParticleSystem particles;
	public float ragePerItem;

	private int _lastItemCount;
	
	public void Awake()
	{
		rageHolder.onRageChanged.AddListener(OnRageChanged);
		// Starts from the count for a rage of 100; for example, ragePerItem 25 gives 4. A later
		// rage of 30 gives 1 with no effect, and a following 55 gives 2, which plays.
		_lastItemCount = Mathf.FloorToInt(100/ragePerItem);
	}

	private void OnRageChanged(float rage)
	{
		int itemCount = Mathf.FloorToInt(rage/ragePerItem);
		if (itemCount > _lastItemCount)
		{
			particles.Play();
		}

		_lastItemCount = itemCount;
	}
}
