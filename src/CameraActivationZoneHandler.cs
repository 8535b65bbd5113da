/*
 * Every 0.3 seconds, activates or deactivates its GameObject depending on whether its position
 * lies inside the camera manager's activation zone.
 */
using UnityEngine;

public class CameraActivationZoneHandler : MonoBehaviour
{
	Transform m_Transform;
	// Use this for initialization
	void Awake () {
		// Cached for the repeated position checks.
		m_Transform = transform;
	}

	void Start()
	{
		InvokeRepeating("RefreshActive", 0.01f, 0.3f);
	}

	public void RefreshActive()
	{
		SetActive (Singleton<CameraManager>.instance.ActivationZone.IsPositionInZone(m_Transform.position));
	}

	void SetActive(bool active)
	{
		gameObject.SetActive (active);
	}
}
