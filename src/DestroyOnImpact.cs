/*
 * Both Unity handlers are empty, so this component adds no behaviour.
 */
using UnityEngine;

public class DestroyOnImpact: MonoBehaviour 
{
	void Start () {
		
	}

	void OnTriggerEnter(Collider other){
		
	}
}
