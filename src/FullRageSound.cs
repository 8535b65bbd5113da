using UnityEngine;

public class FullRageSound : MonoBehaviour {

	public RageHolder rageHolder;
	public AudioSource audioSource;

	private float _lastValue;
	
	public void Awake()
	{
		rageHolder.onRageChanged.AddListener(OnRageChanged);
	}

	private void OnRageChanged(float newValue)
	{
		// Plays when rage reaches the maximum, unless the previous value was already the maximum.
		if (rageHolder.maxRage == newValue && _lastValue != rageHolder.maxRage)
		{
			audioSource.Play();
		}

		_lastValue = newValue;
	}
}
