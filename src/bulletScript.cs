/*
 * Destroys its own object after TimeToDestroy seconds, or sooner when it enters any trigger.
 */
using UnityEngine;

public class bulletScript : MonoBehaviour {
	
	public float TimeToDestroy = 0.1f;
	
	// Use this for initialization
	
	void Start () {
		Destroy(gameObject,TimeToDestroy);
	}
	void OnTriggerEnter(Collider other)
	{
		if(other.collider)
		{
			Destroy(gameObject);
		}
				
	}
}
