using UnityEngine;

public class GolemRageFX : MonoBehaviour {

	public RageHolder rageHolder;
	public ParticleSystem particles;
	public float ragePerItem;

	private int _last;
	
	public void Awake()
	{
		rageHolder.onRageChanged.AddListener(OnRageChanged);
		// Starts from the item count at 100 rage, so no particles play until rage passes that
		// count.
		_last = Mathf.FloorToInt(100/ragePerItem);
	}

	private void OnRageChanged(float rage)
	{
		// With ragePerItem 25 and rage 60 the count is 2; particles play only when the count
		// rises.
		int current = Mathf.FloorToInt(rage/ragePerItem);
		if (current > _last)
		{
			particles.Play();
		}

		_last = current;
	}
}
