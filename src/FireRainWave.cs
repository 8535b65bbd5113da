/*
 * FireRain reads these timings for each wave: the delay after each fireball and the delay after
 * the wave.
 */
using UnityEngine;


public class FireRainWave : MonoBehaviour 
{
	public float nextFireballDelay = 0.1f;
	[Space(10)]
	public float nextWaveDelay = 1f;
}
